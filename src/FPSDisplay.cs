using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        //calcola altezza e larghezza schermo
        int w = Screen.width, h = Screen.height;
        
        //specifica la rappresentazione del counter
        GUIStyle style = new GUIStyle();
        
        //specifica il piazzamento del counter
        Rect rect = new Rect(20*1, 20*1, w, h*2 / 100);
        
        //in alto a sinistra
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = 20 ;
        style.normal.textColor = new Color (1.0f, 1.0f, 0.5f, 1.0f);
        
        //calcola millisecondi e frame per secondo
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        
        //scrive il testo che appare e assegna alla variabile
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        
        //rapprenta il contatore
        GUI.Label(rect, text, style);
    }
}
