/*
 * Places up to four cameras around a shared target each late frame, and skips this whenever the
 * game state is interacting. RotatePlayer first turns the target with mouse and stick input.
 * CalcCameraPos then places each camera around its own look point from the target's yaw and one
 * shared pitch offset. Cameras 1 to 3 look at copies of the target point turned 90, 180 and 270
 * degrees about (worldSize/2, worldSize/2) in the ground plane. Each camera is then pulled in
 * front of any blocking surface and aimed at its look point.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
	public Transform[] cameras;
	public Transform target;
	/// <summary>
	/// Offset subtracted from the look point after the yaw rotation; only its y changes at runtime,
	/// and every CalcCameraPos call changes it, so all cameras share one pitch.
	/// </summary>
	private Vector3 relativePos;
	public float rotateSpeed = 5.0f;
	public float worldSize;
	public float minCamAngle;

	void Start ()
	{
		relativePos = new Vector3(0, -0.81f, 4.343f);
	}
	
	void LateUpdate () 
	{
		// While an item is being inspected, orbiting and turning stop and GameManager unlocks the
		// cursor.
		if( UnitySingletonPersistent<GameManager>.Instance.curState != GameManager.GameState.interacting )
		{
			// The target turns before placement, so the cameras use this frame's yaw.
			RotatePlayer();
			PositionCameras();
		}
	}
	
	void PositionCameras ()
	{
		Vector3 offsetTarget;
		
		int i = 0;
		foreach(Transform cam in cameras)
		{
			offsetTarget = target.position;
			// The look point sits a little off the target along world x and above it.
			Vector3 offsetTargetPos = offsetTarget + new Vector3(0.05f, 0.3f, 0);
			
			// The index sets the camera's look point, clear mode and depth. Lower depth renders
			// first, so camera 2 (depth -3, solid colour, tinted by GameManager's day cycle) draws
			// under the rest, and camera 0 draws last. Indexes past 3 match no case but are still
			// pulled in and aimed.
			switch (i)
			{
				case 0:
					offsetTargetPos = CalcCameraPos(offsetTargetPos, i, cam);
					cam.camera.clearFlags = CameraClearFlags.Skybox;
					cam.camera.depth = 0;
					break;
				case 1:
					// Example with worldSize 100 and the target at x 10, z 20: this copy looks at
					// x 80, z 10.
					offsetTargetPos.x = -offsetTarget.z + worldSize;
					offsetTargetPos.z = offsetTarget.x;
					offsetTargetPos = CalcCameraPos(offsetTargetPos, i, cam);
					cam.camera.clearFlags = CameraClearFlags.Skybox;
					cam.camera.depth = -1;
					break;
				case 2:
					offsetTargetPos.x = -offsetTarget.x + worldSize;
					offsetTargetPos.z = -offsetTarget.z + worldSize;
					offsetTargetPos = CalcCameraPos(offsetTargetPos, i, cam);
					cam.camera.clearFlags = CameraClearFlags.Color;
					cam.camera.depth = -3;
					break;
				case 3:
					offsetTargetPos.x = offsetTarget.z;
					offsetTargetPos.z = -offsetTarget.x + worldSize;
					offsetTargetPos = CalcCameraPos(offsetTargetPos, i, cam);
					cam.camera.clearFlags = CameraClearFlags.Skybox;
					cam.camera.depth = -2;
					break;
			}
			
			RaycastHit raycast;
			
			// Each linecast runs from the look point to the camera, and a hit moves the camera
			// onto the hit point. CameraBlock is tested first, then SingleCamBlock from the
			// updated position.
			if ( Physics.Linecast (offsetTargetPos, cam.position, out raycast, 1 << LayerMask.NameToLayer("CameraBlock")) )
			{
				cam.position = raycast.point;
			}
			if ( Physics.Linecast (offsetTargetPos, cam.position, out raycast, 1 << LayerMask.NameToLayer("SingleCamBlock")) )
			{
				cam.position = raycast.point;
			}
			
			cam.LookAt(offsetTargetPos);
			i++;
		}
	}
	
	/// <summary>
	/// Moves cam around offsetTargetPos and returns the look point, shifted to match if the camera
	/// was wrapped.
	/// </summary>
	Vector3 CalcCameraPos (Vector3 offsetTargetPos, int camNum, Transform cam )
	{
		float pitch;
		
		// The LookV stick drives pitch when it is past a 0.05 dead zone; otherwise mouse Y does.
		// Both are negated and scaled by frame time.
		if (Mathf.Abs(Input.GetAxis("LookV")) <= 0.05f)
		{
			pitch = Input.GetAxis("Mouse Y") * (rotateSpeed / 2) * -Time.deltaTime;
		}
		else
		{
			pitch = Input.GetAxis("LookV") * (rotateSpeed / 1.5f) * -Time.deltaTime;
		}
		
		// Camera n sits at 90 × n degrees less yaw than the target; with a target yaw of 30,
		// camera 2 uses -150.
		float targetRot = target.eulerAngles.y - (90 * camNum);
		Quaternion rotation = Quaternion.Euler(0, targetRot, 0);
		relativePos.y -= pitch;
		relativePos.y = Mathf.Clamp(relativePos.y, -3.2f, minCamAngle);
		// With zero yaw and the starting offset, the camera lands 0.81 above the look point and
		// 4.343 toward -z.
		cam.position = offsetTargetPos - (rotation * relativePos);
		
		// A camera past worldSize on x or z moves back by twice worldSize, and the look point
		// moves with it so the view direction stays the same; with worldSize 50, x 55 becomes -45.
		if( cam.position.x > worldSize)
		{
			cam.position = new Vector3(cam.position.x - worldSize * 2.0f, cam.position.y, cam.position.z);
			offsetTargetPos.x -= worldSize * 2.0f;
		}
		
		if( cam.position.z > worldSize)
		{
			cam.position = new Vector3(cam.position.x, cam.position.y, cam.position.z - worldSize * 2.0f);
			offsetTargetPos.z -= worldSize * 2.0f;
		}
		
		return offsetTargetPos;
	}
	
	void RotatePlayer ()
	{
		// Mouse X turns the target without frame-time scaling; the LookH stick is scaled by frame
		// time and GameManager's sensitivityH.
		float spin = Input.GetAxis("Mouse X") * rotateSpeed;
		target.Rotate(0, spin, 0);
		
		spin = Input.GetAxis("LookH") * rotateSpeed * Time.deltaTime * UnitySingletonPersistent<GameManager>.Instance.sensitivityH;
		target.Rotate(0, spin, 0);
	}
}
