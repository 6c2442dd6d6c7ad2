using UnityEngine;

public class PianoMorteSurvival : MonoBehaviour {
	
	SurvivalController levelcontroller;
	
	// Use this for initialization
	void Start () {
		levelcontroller = FindObjectOfType<SurvivalController>();
	}
	
	void OnCollisionEnter(Collision collision) { 
		if (collision.gameObject.name.Equals("ThirdPersonController")) { 
			levelcontroller.falldeath();
		}
	}
}
