/*
 * Acts as a kill surface in levels. When the object named ThirdPersonController collides with it,
 * it calls falldeath on the LevelController it found at start.
 */
using UnityEngine;

public class PianoMorte : MonoBehaviour {

	LevelController levelcontroller;

	// Use this for initialization
	void Start () {
		levelcontroller = FindObjectOfType<LevelController>();
	}
	
	void OnCollisionEnter(Collision collision) { 
		if (collision.gameObject.name.Equals("ThirdPersonController")) { 
			levelcontroller.falldeath();
		}
	}
}
