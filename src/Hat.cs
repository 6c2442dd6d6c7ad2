/*
 * Collectible that, when the object named ThirdPersonController enters its trigger, hides itself,
 * adds cappelli hats to the LevelController and plays audio_hat.
 */
using UnityEngine;

public class Hat : MonoBehaviour {
	
	public AudioClip audio_hat;
	
	private AudioSource audiosource;
	
	private LevelController levelcontroller;
	
	public int cappelli = 1;
	
	void Start () {
		levelcontroller = GameObject.FindObjectOfType<LevelController>();
		
		audiosource = Camera.main.transform.GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.name.Equals("ThirdPersonController")){
			// Deactivating the hat stops further trigger events, so it is counted only once.
			gameObject.SetActive(false);
			levelcontroller.addHats(cappelli);
			audiosource.PlayOneShot(audio_hat);
		}
	}
}
