/*
 * Public actions: level 1 is opened through the loading scene via GlobalData, while credits load
 * directly.
 */
using UnityEngine;

public class IntroController : MonoBehaviour {

	public void loadlevel1()
	{
		// Stored before the scene change so the loading scene can read it.
		GlobalData.level_to_load = "1";
		Application.LoadLevel("loading");
	}
	
	public void loadCredits()
	{
		Application.LoadLevel("credits");
	}
}
