/*
 * Loads the scene named menu when Fire1 is pressed or Escape is hit.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour {
public GameObject[] attori;

	void Start () {
	}

	void Update () {
		if (Input.GetButtonDown("Fire1")) {
			Application.LoadLevel("menu");
		}
        if (Input.GetKeyDown(KeyCode.Escape)) {
		Application.LoadLevel("menu");
		}
	}
}
