/*
 * Takes one life from SurvivalController each time the object named ThirdPersonController enters
 * this trigger; staying inside costs nothing more.
 */
using UnityEngine;

public class FireCollisionSurvival : MonoBehaviour {
	
	private SurvivalController survivalcontroller;
	
	// Use this for initialization
	void Start () {
		survivalcontroller = FindObjectOfType<SurvivalController>();
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.name.Equals("ThirdPersonController")){
			survivalcontroller.removelife(1);
		}
	}
}
