/*
 * When the object named ThirdPersonController enters its trigger, it hides itself, passes crediti
 * (5) to addCoins and plays the coin clip on the main camera's AudioSource.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
public AudioClip audio_coin;
private AudioSource audiosource;
private LevelController levelcontroller;
private int crediti=5;

void Start(){
levelcontroller = FindObjectOfType<LevelController>();
audiosource = Camera.main.transform.GetComponent<AudioSource>();
}

 void OnTriggerEnter(Collider collider)
        {
        if (collider.gameObject.name.Equals("ThirdPersonController"))
        {
			  gameObject.SetActive(false);

levelcontroller.addCoins(crediti);
             audiosource.PlayOneShot(audio_coin);
        }
    }
}
