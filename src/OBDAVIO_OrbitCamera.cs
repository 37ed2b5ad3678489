using UnityEngine;

/// <summary>
/// Slowly circles the target at a fixed distance, used as an automatic showroom orbit.
/// </summary>
public class OBDAVIO_OrbitCamera : MonoBehaviour {

	public Transform target;		//	The target we are following. Your vehicle.
	public float
	distance = 10.0f,				//	Distance to target.
	xSpeed = 5.0f,					//	X Speed.
	ySpeed = 120.0f;				//	Y Speed.
	public float
	yMinLimit = -20f,				//	Terrain collide limit.
	yMaxLimit = 80f,				//	Sky limit.
	x = 0.0f,						//	Current horizontal orbit position.
	y = 0.0f,						//	Current vertical orbit position.
	smoothX,						//	Smooth value for horizontal orbit.
	smoothY;						//	Smooth value for vertical orbit.

	void Start () 
	{

		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody> ())
			GetComponent<Rigidbody> ().freezeRotation = true;

	}

    void LateUpdate()
    {

        if (target)
        {

            // You can change these values from your input support.
            x += xSpeed * .02f + 20f * Time.deltaTime;

            // Lerp factor 5 * deltaTime eases the applied angles toward x and y instead of
            // jumping.
            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5f);
            smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5f);

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            //	Calculating rotation of the camera.
            Quaternion rotation = Quaternion.Euler(smoothY, smoothX , 0);

            //	Setting position of the camera.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;


            //	Applying rotation and position.
            transform.rotation = rotation;
            transform.position = position;



        }

    }

	/// <summary>
	/// Wraps the angle once by 360 degrees before clamping; values beyond ±720 are only wrapped
	/// once.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max) {

		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;

		return Mathf.Clamp(angle, min, max);

	}

}
