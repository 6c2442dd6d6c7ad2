using System.Collections;
using UnityEngine;

public class SplashScreenDelay : MonoBehaviour
{
	public GameObject canvas;

	public GameObject canvas2;

	private CanvasGroup canvasgroup;

	private CanvasGroup canvasgroupscritta;

	public float delayTime = 6f;

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(delayTime);
		// Keeps the screen awake. It is set only on the timed path, not after a tap.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.LoadLevel("menu");
	}

	private void Update()
	{
		if (Input.GetButtonDown("Fire1"))
		{
			Application.LoadLevel("menu");
		}
	}
}
