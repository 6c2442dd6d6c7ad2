/*
 * On start, finds the scene's LevelController and asks it to show a find-the-exit message, passing
 * 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageController : MonoBehaviour {

	// Use this for initialization
	void Start () {	
		LevelController levelController = FindObjectOfType<LevelController>();
		levelController.showMessage("Find the exit !!", 5);
	}	
}
