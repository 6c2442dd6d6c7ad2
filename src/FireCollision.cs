/*
 * Costs the player five seconds through LevelController each time the object named
 * ThirdPersonController enters this trigger.
 */
using UnityEngine;

public class FireCollision : MonoBehaviour {
	
	private LevelController levelcontroller;
	
	// Use this for initialization
	void Start () {
		levelcontroller = FindObjectOfType<LevelController>();
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.name.Equals("ThirdPersonController")){
			levelcontroller.removeSeconds(5);
		}
	}
}
