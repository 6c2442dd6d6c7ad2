/*
 * Keeps the camera at a fixed offset from target and pointed at it, unless a shake is active. The
 * three shake methods record the current pose and set a starting intensity and a per-frame decay.
 * LateUpdate then jitters position and rotation around that recorded pose until the intensity
 * drops to zero or below, and after that the camera follows the target again.
 */
using UnityEngine;

public class MyThirdPersonCamera : MonoBehaviour {
	
	public GameObject target;
	public float xOffset;
	public float yOffset = 2.22f;
	public float zOffset = -2.97f;
	private Vector3 originPosition ;
	private Quaternion originRotation ;
	private float shake_decay;
	private float shake_intensity;
	
	void Update(){
	}
	
	public void BigShake(){
		Debug.Log ("BigShake!");
		originPosition = transform.position;
		originRotation = transform.rotation;
		// With 0.3 falling by 0.2 per frame, this shake lasts two frames: 0.3, then 0.1.
		shake_intensity = .3f;
		shake_decay = 0.2f;
	}
	
	public void LittleShake(){
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = .02f;
		// With 0.02 falling by 0.001 per frame, this shake lasts about 20 frames.
		shake_decay = 0.001f;
	}
	
	public void Shake(){
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = 0.2f;
		shake_decay = 0.004f;
	}
	
	void LateUpdate(){
		
		
		if (shake_intensity > 0){
			// Each offset is measured from the recorded originPosition, so the jitter does not add
			// up from frame to frame.
			transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.y + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity)*.2f);
			shake_intensity -= shake_decay;
		}else{
			transform.position = new Vector3 (target.transform.position.x + xOffset, target.transform.position.y + yOffset, target.transform.position.z + zOffset); 
			transform.LookAt( target.transform ); 
		}
		
		
	}
	
}
