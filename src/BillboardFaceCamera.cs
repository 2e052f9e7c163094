/*
 * Turns this object every frame to face the first camera listed by the referenced CameraManager,
 * staying level when flatten is set.
 */
using UnityEngine;

public class BillboardFaceCamera : MonoBehaviour 
{
	public Transform cameraManager;
	private CameraManager cMan;
	public bool flatten = true;

	void Start ()
	{
		cMan = cameraManager.GetComponent<CameraManager>();
	}

	void Update ()
	{
		Vector3 camPos = cMan.cameras[0].position;
		if(flatten) camPos.y = transform.position.y;
		transform.LookAt(camPos);
	}
}
