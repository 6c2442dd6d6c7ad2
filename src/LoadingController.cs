/*
 * Shows a loading screen. It activates one randomly chosen character and a random tip, waits
 * delayTime seconds, then loads the scene named in GlobalData.level_to_load asynchronously. The
 * Start coroutine runs this whole sequence, so the level name must be set before this scene opens.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

[Serializable]
public class LoadingController : MonoBehaviour {

	public GameObject[] attori;
	public Text tips;

	public float delayTime = 1.0f;

	// Use this for initialization
	IEnumerator Start () {
		// Integer Random.Range excludes the upper bound, so the index stays within attori.
		int personaggio = UnityEngine.Random.Range (0, attori.Length);
		for (int i = 0; i < attori.Length; i++) {
			attori[i].SetActive(false);
		}
		attori [personaggio].SetActive (true);

		// Gives 0 to 5, one value for each case below.
		int tip = UnityEngine.Random.Range (0, 6);
		switch (tip) {
		case 0:
			tips.text = "Find the EXIT as fast as you can !";
			break;
		case 1:
			tips.text = "Use carefully your powerups to avoid or destroy enemies";	
			break;
		case 2:
			tips.text = "Earn credits to get new powerups";	
			break;
		case 3:
			tips.text = "Remember to share with your best friends!";	
			break;
		case 4:
			tips.text = "See the HELP section if you have any problems";	
			break;
		case 5:
			tips.text = "Follow us on\nsocial.example/game-page";	
			break;
		}

		yield return new WaitForSeconds(delayTime);
		AsyncOperation async = Application.LoadLevelAsync(GlobalData.level_to_load);
		yield return async;
	}

}
