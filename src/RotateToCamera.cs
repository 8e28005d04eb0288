using UnityEngine;

/// <summary>
/// Turns this object on the y axis only, so it follows the camera once the viewer looks away by
/// more than angleOffset.
/// </summary>
public class RotateToCamera : MonoBehaviour {

	public GameObject MainCamera;
	bool follow;

	// speed is the rate at which the object will rotate
	public float followSpeed = 2f;

	// Distance How much the min & max angle of the object should be from the camera
	public float angleOffset = 45f;

	public bool ShouldFollow = true;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {


		if (!ShouldFollow){ return; }

		// Only want to modify rotation on y axis, so we copy the other axes
		Quaternion camRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, MainCamera.transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z);

		// Get the current difference in angles so we can determine if user is looking too far to left or right.
		float angle = Quaternion.Angle(camRotation,transform.rotation); 

		// If our angle is greater than offset lets follow.
		if (angle > angleOffset){
			// The latch keeps the object rotating after the angle falls back under angleOffset,
			// until it is within one degree.
			follow = true;
		}

		// if we are to follow, lets follow using a lerp.
		if (follow){
			// The lerp factor is followSpeed times the frame time, so at 2 and 60 fps each frame
			// closes about 3% of the gap.
			transform.rotation = Quaternion.Lerp(transform.rotation, camRotation, followSpeed*Time.deltaTime);

			// when we are close enough we stop rotating.
			if (angle < 1f){
				// The angle was measured before this frame's lerp, so following stops one frame
				// after the object is within one degree.
				follow = false;
			}
		}

		
	}

	/// <summary>
	/// Snaps the object to face the camera immediately, skipping the gradual follow.
	/// </summary>
	public void Position(){

		// Only want to modify rotation on y axis, so we copy the other axes
		Quaternion camRotation = Quaternion.Euler(transform.rotation.eulerAngles.x, MainCamera.transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.z);

		transform.rotation = camRotation;

	}
}
