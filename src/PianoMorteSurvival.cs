/*
 * Acts as a kill surface in survival mode. When the object named ThirdPersonController collides
 * with it, it calls falldeath on the SurvivalController it found at start.
 */
using UnityEngine;

public class PianoMorteSurvival : MonoBehaviour {
	
	SurvivalController survivalcontroller;
	
	// Use this for initialization
	void Start () {
		survivalcontroller = FindObjectOfType<SurvivalController>();
	}
	
	void OnCollisionEnter(Collision collision) { 
		// The player is matched by exact object name, not by tag or component.
		if (collision.gameObject.name.Equals("ThirdPersonController")) { 
			survivalcontroller.falldeath();
		}
	}
}
