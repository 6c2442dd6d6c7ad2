/*
 * On any collision, it spawns an optional particle effect that is removed after one second, then
 * destroys this object.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
public GameObject particle;
GameObject particleClone;

void OnCollisionEnter(Collision collision) {
if(particle != null) {
particleClone = (GameObject)Instantiate(particle, transform.position, new Quaternion());
Destroy(particleClone,1.0f);
}

		Destroy(gameObject);
  }
}
