/*
 * When the object named ThirdPersonController hits this object, it spawns an optional particle
 * effect for one second, destroys itself and calls removeSeconds(3) on the LevelController.
 */
using UnityEngine;

public class BollaController : MonoBehaviour {
public GameObject particle;
GameObject particleClone;
LevelController levelcontroller;

void Start(){
levelcontroller = FindObjectOfType<LevelController>();
}

void OnCollisionEnter(Collision collision) {
if (collision.collider.gameObject.name.Equals("ThirdPersonController"))
{
if(particle != null) {
particleClone = (GameObject)Instantiate(particle, transform.position, new Quaternion());
Destroy(particleClone,1.0f);
}
Destroy(gameObject);

levelcontroller.removeSeconds(3);
}
  }
}
