/*
 * Draws a red aiming line each frame from the shot object out to a point 10 units along its local
 * forward axis.
 */
using UnityEngine;
public class AimController : MonoBehaviour {
public GameObject shot;
LineRenderer linerenderer;
private Vector3 fwd;

// Use this for initialization
void Start () {
linerenderer = gameObject.AddComponent<LineRenderer>();
linerenderer.SetVertexCount(2);
 

    linerenderer.SetWidth(0.1f,0.1f);
    linerenderer.material = new Material(Shader.Find("Particles/Additive"));                                            
	linerenderer.SetColors(Color.red, Color.red);
}

// Update is called once per frame
void Update () {
// TransformPoint applies the shot's rotation and scale, so the end point turns with its aim.
fwd = shot.transform.TransformPoint(Vector3.forward * 10); 
linerenderer.SetPosition(0,shot.transform.position);    
linerenderer.SetPosition(1,fwd);   
}
}
