/*
 * Restarts from level 1 through the loading scene, or opens the credits scene.
 */
using UnityEngine;

public class FinalLevelController : MonoBehaviour {
	
	public void loadlevel1() {
		GlobalData.level_to_load = "1";
		Application.LoadLevel("loading");
	}
	
	public void loadCredits() {
		Application.LoadLevel("credits");
	}
}
