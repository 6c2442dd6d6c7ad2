/*
 * Runs the level-select screen: on start it reads the saved next-level number and enables only the
 * buttons below it, and its button handlers switch scenes. Each numbered level handler stores a
 * level scene name in GlobalData.level_to_load and opens the loading scene, which reads that value
 * to load the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour {

	public Button[] levels;

	// Use this for initialization
	void Start () {
		GlobalData.nextlevel = PlayerPrefs.GetInt(GlobalData.SAVE_NEXTLEVEL);
		// A missing save key reads as 0, so a first launch still unlocks level 1.
		if(GlobalData.nextlevel == 0) GlobalData.nextlevel = 1;
		for (int i=0; i<levels.Length; i++) {
			levels[i].interactable = false;
			// Button index i stands for level i+1, so with nextlevel 3 buttons 0 to 2 are enabled.
			if(i<GlobalData.nextlevel) levels[i].interactable = true;
		}
	}

	public void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("menu");
		}
	}

	public void loadHelptoplay() {
		Application.LoadLevel("helptoplay");
	}

	public void loadIntro() {
		Application.LoadLevel("intro");
	}

	public void loadlevelMenu() {
		Application.LoadLevel("menu");
	}
	public void loadlevel1() {
		GlobalData.level_to_load = "1";
		Application.LoadLevel("loading");
	}
	public void loadlevel2() {
		GlobalData.level_to_load = "2";
		Application.LoadLevel("loading");
	}
	public void loadlevel3() {
		GlobalData.level_to_load = "3";
		Application.LoadLevel("loading");
	}
	public void loadlevel4() {
		GlobalData.level_to_load = "4";
		Application.LoadLevel("loading");
	}
	public void loadlevel5() {
		GlobalData.level_to_load = "5";
		Application.LoadLevel("loading");
	}
	public void loadlevel6() {
		GlobalData.level_to_load = "6";
		Application.LoadLevel("loading");
	}
}
