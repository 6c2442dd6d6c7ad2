/*
 * When the object named ThirdPersonController enters its trigger, it calls win on LevelController
 * and activates the optional particlewin object.
 */
using UnityEngine;

public class Destinazione : MonoBehaviour {
public GameObject particlewin;
private LevelController levelcontroller;

void Start(){
levelcontroller = FindObjectOfType<LevelController>();
}

 void OnTriggerEnter(Collider collider)
        {
        if (collider.gameObject.name.Equals("ThirdPersonController"))
        {
			levelcontroller.win();
			if(particlewin != null) {
			particlewin.SetActive(true);
			}
        }
    }
}
