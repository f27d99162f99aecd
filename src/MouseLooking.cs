/*
 * Turns the camera from touch drags. StartCheck runs a second after Start; after that, any key
 * input sets screenTouched and looking begins. The first touch in the left two thirds of the
 * screen is tracked in a 0–1000 space, and its offset from a trailing anchor is added to the
 * previous yaw and pitch. The angles are then clamped and applied on top of the starting rotation.
 * An active tutorial blocks looking except in its KillWave state.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLooking : MonoBehaviour
{
	public float sensitivityX = 2f;
	public float sensitivityY = 2f;

	public float minimumX = -360f;
	public float maximumX = 360f;

	public float minimumY = -60f;
	public float maximumY = 60f;


	public float delayMouse = 1;

	public GameObject cotrollerbg;
	public GameObject cotrollertop;

	float rotationX = 0F;
	float rotationY = 0F;

	float rotationXtemp = 0F;
	float rotationYtemp = 0F;

	Quaternion originalRotation;

	/// <summary>
	/// Stun sets this value, and each Update moves it a twentieth of the way to 0: 10 becomes 9.5,
	/// then 9.025.
	/// </summary>
	float stunY = 0f;
	Vector2 controllerPositionTemp,controllerPositionNext;

	public bool screenTouched;
	public bool startCheck;
	
	void Update ()
	{
		if(Input.anyKey && startCheck)
		{
			screenTouched = true;
		}

		if(!screenTouched)
		{
			return;
		}

		stunY += (0-stunY)/20;

		for(int i = 0; i < Input.touchCount; i++)
		{
			// Integer math: on a 1080-wide screen 1080/3*2 = 720, so only touches with x below 720
			// steer.
			if(Input.GetTouch(i).position.x<Screen.width/3*2)
			{
				// This returns from Update entirely, so the rotation is not reapplied that frame.
				if(TutorialController.instance != null && TutorialController.instance.state != TutorialController.TutorialState.KillWave) return;
				
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					// y is flipped to grow downward and both axes scale to 0–1000. For example, a
					// touch at (540, 1600) on a 1080×1920 screen gives (500, 166.7).
					controllerPositionNext = new Vector2((Input.GetTouch(i).position.x / Screen.width) * 1000,
					                                     (Screen.height - Input.GetTouch(i).position.y) / Screen.height * 1000);
					controllerPositionTemp = controllerPositionNext;
				}
				else
				{
					controllerPositionNext = new Vector2((Input.GetTouch(i).position.x / Screen.width) * 1000,
					                                     (Screen.height - Input.GetTouch(i).position.y) / Screen.height * 1000);
					
					Vector2 delta = controllerPositionNext - controllerPositionTemp;
					
					
					rotationX = rotationXtemp + (delta.x) * sensitivityX * Time.deltaTime;
					rotationY = rotationYtemp + (-delta.y) * sensitivityY * Time.deltaTime;
					
					// The anchor closes half the gap to the finger each frame: a gap of 100
					// becomes 50, then 25. If the finger stops, delta shrinks toward 0 and the
					// turning eases out.
					controllerPositionTemp = Vector2.Lerp(controllerPositionTemp, controllerPositionNext, 0.5f);
				}
				
				// Only the first touch in the steering area is used.
				break;
			}
		}

		// At ±360 the yaw jumps to 0 rather than wrapping, and the carried value resets with it.
		if(rotationX>=360)
		{
			rotationX=0;
			rotationXtemp=0;
		}
		if(rotationX<=-360)
		{
			rotationX=0;
			rotationXtemp=0;
		}

		rotationX = ClampAngle (rotationX, minimumX, maximumX);
		
		rotationY = ClampAngle (rotationY, minimumY, maximumY);
		
		Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
		Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
		transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		
		// Saved so that the next frame's drag adds onto this frame's clamped angles.
		rotationXtemp=rotationX;
		rotationYtemp=rotationY;
	}
	public void StartCheck()
	{
		startCheck=true;
	}

	public void Stun(float val)
	{
		stunY = val;
	}
	public void Grenade()
	{
		print ("grenade");
	}

	void Awake()
	{
		startCheck=false;
		screenTouched=false;
	}
	void Start ()
	{
		if(rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
		originalRotation = transform.localRotation;

		rotationX = 0F;



		Invoke("StartCheck",1);

		// With a tutorial, the view starts at yaw 2 and pitch -1.5. The saved values are seeded so
		// that the first drag starts from there.
		if(TutorialController.instance != null)
		{
			rotationY = -1.5f;
			rotationX = 2f;

			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			rotationY = ClampAngle (rotationY, minimumY, maximumY);

			Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;

			rotationXtemp = rotationX;
			rotationYtemp = rotationY;
		}
	}

	/// <summary>
	/// Wraps once, then clamps: 400 becomes 40 and -370 becomes -10. Pitch 70 with limits of ±60
	/// gives 60.
	/// </summary>
	private static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
