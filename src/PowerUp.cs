/*
 * Acts as a pickup. When the object named ThirdPersonController enters its trigger, it hides
 * itself, adds secondi seconds through the LevelController, and plays a clock sound on the main
 * camera's AudioSource.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

	LevelController levelcontroller;
	public int secondi = 5;
	public AudioClip audio_clock;
	private AudioSource audiosource;


	// Use this for initialization
	void Start () {
		levelcontroller = FindObjectOfType<LevelController>();
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
	}

	void OnTriggerEnter(Collider collider) {
		
		if (collider.gameObject.name.Equals("ThirdPersonController")) { 
			// Deactivating the object makes the pickup a one-time pickup.
			gameObject.SetActive(false);
			levelcontroller.addSeconds( secondi);
			audiosource.PlayOneShot(audio_clock);
		}
		
	}

}
