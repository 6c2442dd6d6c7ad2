/*
 * Scrolls a message from left to right with the immediate-mode GUI. When the message passes the
 * right edge, it starts again just off the left edge.
 */
using UnityEngine;
using UnityEngine.UI;

public class Marquee : MonoBehaviour {

	public string message = "Use your coins to buy new ammos !!!";
	public float scrollSpeed = 50;
	private Rect messageRect;

	void OnGUI(){

		// Width 0 marks the first call, so the rect is sized to the text only once.
		if (messageRect.width == 0) {
			Vector2 size = GUI.skin.label.CalcSize (new GUIContent (message));
			messageRect.x = -size.x;
			messageRect.width = size.x;
			messageRect.height = size.y;
		}

		// Advances only on Repaint, because OnGUI can run several times per frame.
		if (Event.current.type == EventType.Repaint) messageRect.x += Time.deltaTime * scrollSpeed;
		if (messageRect.x > Screen.width) {
			messageRect.x = -messageRect.width;
		}

		GUI.Label(messageRect, message);
	}

}
