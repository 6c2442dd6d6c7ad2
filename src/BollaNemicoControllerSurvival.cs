/*
 * On any collision, it calls shake on the SurvivalController and spawns an optional one-second
 * particle effect, then replaces itself with one of two prefabs chosen at random.
 */
using UnityEngine;

public class BollaNemicoControllerSurvival : MonoBehaviour {
public GameObject nemico1;
public GameObject nemico2;
public GameObject particle;
GameObject particleClone;
SurvivalController survivalcontroller;

void Awake(){
survivalcontroller = FindObjectOfType<SurvivalController>();
}

void OnCollisionEnter(Collision collision)
  {
survivalcontroller.shake();

if(particle != null) {
particleClone = (GameObject)Instantiate(particle, transform.position, new Quaternion());
Destroy(particleClone,1.0f);
}

 // The int overload of Range excludes 7, so w is 0 to 6: five of the seven values pick nemico1 and
 // two pick nemico2, about 71% against 29%.
 int w = UnityEngine.Random.Range(0, 7);
 switch (w)
 {
     case 0:
     case 1:
     case 2:
     case 3:
     case 4:
		 Instantiate(nemico1, transform.position, new Quaternion());
          break;
     case 5:
     case 6:
		 Instantiate(nemico2, transform.position, new Quaternion());
          break;
 }
 
    Destroy(gameObject);
  }
}
