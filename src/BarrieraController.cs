/*
 * Calls LevelController.removeSeconds(3) each time a collider named ThirdPersonController first
 * touches this object.
 */
using UnityEngine;

public class BarrieraController: MonoBehaviour {
LevelController levelcontroller;

void Start()
{
levelcontroller = FindObjectOfType<LevelController>();
}

void OnCollisionEnter(Collision collision) {
if (collision.collider.gameObject.name.Equals("ThirdPersonController"))
{
levelcontroller.removeSeconds(3);
}
  }
}
