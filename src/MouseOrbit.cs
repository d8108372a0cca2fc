/*
 * Orbits the camera around a target in LateUpdate, driven by mouse movement scaled by the
 * "control" PlayerPrefs value, with pitch kept within limits and height fixed. Until a target is
 * set, each frame tries to take it from the ship_con of the cam_con component on the same object.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbit : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public int yMinLimit = -20;
	public int yMaxLimit = 80;
	
	private float x = 0.0f;
	private float y = 0.0f;

	public cam_con cam_con;

	// Use this for initialization
	public virtual void  Start () 
	{
		this.cam_con = (cam_con)gameObject.GetComponent("cam_con");
		
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

	    // Make the rigid body not change rotation
   		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	public virtual void  LateUpdate ()
	{
		if (target)
		{
			// PlayerPrefs.GetFloat returns 0 for a missing "control" key, which stops all
			// rotation.
			x += Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * PlayerPrefs.GetFloat("control");
			y -= Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * PlayerPrefs.GetFloat("control");
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// Places the camera distance units back along the view from a point at the target's x
			// and z but a fixed height of 3, so the target's own height is ignored.
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + new Vector3(target.position.x, 3.0f,target.position.z );
			transform.rotation = rotation;
			transform.position = position;
		}
		else
		{
			if (cam_con.ship_con)
				target = cam_con.ship_con.transform;
		}
	}
	
	public static float ClampAngle (float angle , float min , float max ) 
	{
		// Wraps once, then clamps: -370 becomes -10, which is inside the default -20 to 80; yaw x
		// is never wrapped.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
