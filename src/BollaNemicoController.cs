/*
 * On any collision, it spawns an optional one-second particle effect, then replaces itself with an
 * instance of nemico at the same position.
 */
using UnityEngine;

public class BollaNemicoController : MonoBehaviour {
public GameObject nemico;
public GameObject particle;
GameObject particleClone;

void Start(){
}

void OnCollisionEnter(Collision collision)
  {
if(particle != null) {
particleClone = (GameObject)Instantiate(particle, transform.position, new Quaternion());
Destroy(particleClone,1.0f);
}
    Instantiate(nemico, transform.position, new Quaternion());
    Destroy(gameObject);
  }
}
