/*
 * Orbits the camera around a target using touchpad axes from TouchControlsKit. Each LateUpdate
 * places it at a fixed distance from the target's local position along the current yaw and pitch,
 * adds Shake, and turns it to face the target. After ResetCam, input is ignored for a short spell
 * while a fading horizontal spin plays. TrainSelection switches to a yaw-only orbit on the
 * opposite side, with yaw clamped to -15..65 degrees.
 */
using UnityEngine;
using TouchControlsKit;

public class OrbitCamera : MonoBehaviour {

	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 105.0f;
	public float ySpeed = 100.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public float distanceMin = .5f;
	public float distanceMax = 15f;

	private Rigidbody rigidbody;

	float x = 0.0f;
	float y = 0.0f;


	public bool Scroller=false;
	public Vector2 XYResets;
	Vector3 tempLook;
	Vector3 temp;
	public Vector3 IniialValue = new Vector3(0, 0, 0);
	public Vector2 DiffValue = new Vector2 (0f,0f);
	public static OrbitCamera instance;
	public Vector3 Shake;
	public float DummyTimer;
	// Use this for initialization
	void Start () 
	{
		instance = this;
		DiffValue = Vector2.zero;
		Vector3 angle = transform.localEulerAngles;
		x = angle.y;
		y = angle.x;
		XYResets = new Vector2 (x, y);
		rigidbody = GetComponent<Rigidbody>();

		// Make the rigid body not change rotation
		if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}
	public void ResetCam()
	{
		x = XYResets.x;
		y = XYResets.y;
		DummyTimer=0;
		// This sets a horizontal push of 1 that LateUpdate eases toward zero while DummyTimer
		// climbs to 3. At 0.1 per frame that lasts 30 frames, whatever the frame rate, and then
		// touch input takes over.
		DiffValue = new Vector2 (1,0);
	}

	void Update()
	{
	}
	void LateUpdate()
	{
		if (DummyTimer < 3) {
			DummyTimer += 0.1f;
			DiffValue = Vector2.Lerp (DiffValue, Vector2.zero, 0.8f*Time.deltaTime);
		} else {
			DiffValue = new Vector2 (TCKInput.GetAxis ("Touchpad", EAxisType.Horizontal),
				TCKInput.GetAxis ("Touchpad", EAxisType.Vertical));
		}
			if(target)
			{
				
				// The step grows with distance: with the defaults, an axis value of 1 turns 105 ×
				// 5 × 0.05 = 26.25 degrees per frame.
				x += DiffValue.x * xSpeed * distance * 0.05f;
				y += DiffValue.y * ySpeed * distance * 0.05f;
			}
		 y = ClampAngle(y, yMinLimit, yMaxLimit);
			Quaternion rotation;
		if(!TrainSelection)
		{
			
			rotation = Quaternion.Euler(y, x, 0);
		}
			else
		{
			x = newClampAngle(x);
			rotation = Quaternion.Euler(0, x, 0);
		}
		Vector3 negDistance;
		if(!TrainSelection)
		{
		 negDistance = new Vector3(0.0f, 0.0f, distance);
		}
		else
		{
			
		 negDistance = new Vector3(0.0f, 0.0f, -distance);
		}

		Vector3 Goal = target.localPosition;

			Vector3 position = rotation * negDistance + Goal+Shake;

		transform.localPosition = position;
		tempLook = target.position - transform.position;

		transform.rotation = Quaternion.LookRotation(tempLook);
	}

	/// <summary>
	/// Adds or removes one full turn only when the angle is beyond ±360, then clamps, so y ends
	/// within yMinLimit..yMaxLimit.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}

	public static float newClampAngle(float angle)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, -15, 65);
	}

	Vector3 ConvertToViewport(Vector3 MousePos)
	{
		return new Vector3(MousePos.x / Screen.width, (MousePos.y / Screen.height),0);
	}

	public bool TrainSelection;
}
