/*
 * Runs the settings screen. Its buttons load the credits, menu or help scenes, and Escape returns
 * to the menu. shareText builds an Android ACTION_SEND Intent with a plain-text subject and body
 * through the Java bridge classes. It then starts that Intent from Unity's current activity, so
 * sharing depends on running under Android.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour {

	public void loadCredits () {
		Application.LoadLevel ("credits");
	}

	public void loadMenu () {
		Application.LoadLevel ("menu");
	}

	public void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("menu");
		}
	}

	public void loadHelp () {
		Application.LoadLevel ("help");
	}

	public void shareText(){
		//an Intent to send is created
		string subject="SteamPunk Adventure for Android";
		string text="Play SteamPunkadventure free Android Game https://share.example/game";
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// Intent setters return the Intent itself, which is why each call is typed
		// Call<AndroidJavaObject>.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND")); 
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// startActivity is called on the running Unity player activity, which supplies the Android
		// context.
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call ("startActivity",intentObject);
		
		
	}
}
