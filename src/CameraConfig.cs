using UnityEngine;

// this class is a simple camera editing tool,
// it has no use in a commercial game, but it is some help to set the cameras
// to be used with the dual camera setup

// it must be placed in a gameobject, to work
public class CameraConfig : MonoBehaviour {
	/// <summary>
	/// Hidden from the inspector because Start replaces both arrays with fresh two-element arrays,
	/// so values set in the editor would be lost anyway.
	/// </summary>
	[HideInInspector]
	public Vector3[]	rotations;
	[HideInInspector]
	public Vector3[]	positions;
	public float		speed = 100.0f;
	public bool			isTweening;

	// duration of the transition between the cameras, in seconds
	public float 		totalEllapsedTime = 1.0f;

	[HideInInspector]
	public float acum;

	/// <summary>
	/// Index of the target camera, 0 or 1; the other slot, 1 - cam, is the tween's starting pose.
	/// </summary>
	public int cam;
	public Vector2 cursorsPos;

	public GUIStyle textStyle;

	// Use this for initialization
	void Start () {
		// the objects will hold info for 2 cameras

		// position and rotation
		rotations=new Vector3[2];
		positions=new Vector3[2];

		isTweening = false;
	}

	void Update(){
		if (isTweening){
			acum += Time.deltaTime;

			// if the timer exceeds the animation settings time
			if(acum > totalEllapsedTime)
			{
				// Clamping keeps the lerp factor at exactly 1 on the last frame, so the camera
				// lands on the target pose instead of overshooting.
				acum = totalEllapsedTime;

				// stops the transition when the animation ends
				isTweening = false;
			}

			// Updates the camera with the tween-values.
			transform.position = Vector3.Lerp(positions[1-cam], positions[cam], acum / totalEllapsedTime);

			// use Slerp on rotation to avoid rotation flip
			transform.rotation = Quaternion.Slerp(Quaternion.Euler(rotations[1-cam]), Quaternion.Euler(rotations[cam]), acum / totalEllapsedTime);
		}
	}

	void OnGUI() {
		if (isTweening) {
			// skip this update
			return;
		}

		// updates in real time, the current camera rotation
		rotations[cam].x=GUI.HorizontalScrollbar (new Rect(Screen.width-400,Screen.height-30,400,30), rotations[cam].x, 30, -180, 180+30);
		transform.rotation=Quaternion.Euler(rotations[cam]);

		// updates in real time the camera position, using GUI.RepeatButton
		if(GUI.RepeatButton(new Rect(Screen.width-180,Screen.height-60,30,30),"<"))
			Camera.main.transform.position-=Camera.main.transform.right*speed*Time.deltaTime;
		// These buttons move Camera.main, not this transform, so the stored positions array is
		// never updated by them.
		if(GUI.RepeatButton(new Rect(Screen.width-150,Screen.height-60,30,30),"\\/"))
			Camera.main.transform.position-=Camera.main.transform.up*speed*Time.deltaTime;
		if(GUI.RepeatButton(new Rect(Screen.width-120,Screen.height-60,30,30),">"))
			Camera.main.transform.position+=Camera.main.transform.right*speed*Time.deltaTime;
		if(GUI.RepeatButton(new Rect(Screen.width-90,Screen.height-60,30,30),"/\\"))
			Camera.main.transform.position+=Camera.main.transform.up*speed*Time.deltaTime;
		if(GUI.RepeatButton(new Rect(Screen.width-60,Screen.height-60,30,30),"+"))
			Camera.main.transform.position+=Camera.main.transform.forward*speed*Time.deltaTime;
		if(GUI.RepeatButton(new Rect(Screen.width-30,Screen.height-60,30,30),"-"))
			Camera.main.transform.position-=Camera.main.transform.forward*speed*Time.deltaTime;

		// Toggles between left camera and right camera
		if(GUI.Button(new Rect(550,25,60,40),cam != 0 ? "cam 0" : "cam 1"))
		{
			// Increment then mask with 1 flips cam between 0 and 1, for example 1 becomes 2 and
			// then 0.
			cam++;
			cam&=1;
			isTweening = true;
			// Resetting the timer restarts the tween from the pose of the camera just left.
			acum = 0;

		}
	}
}
