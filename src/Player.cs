/*
 * Moves the player each frame: SlopePosition keeps it on the ground, CheckTriggers reads nearby
 * trigger zones to set flags, speed and level changes, and Move handles edge crossing and input
 * unless the GameManager state is interacting. FixedUpdate uses the vistaZone flag from
 * CheckTriggers to ease the camera manager's minimum angle.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public float speedForward;
	Vector3 moveVector = Vector3.zero;
	public float worldSize;

	public Transform cameraManager;
	public Transform wallCheck;
	public Transform floorCheck;

	bool vistaZone;
	bool muckZone;
	bool doorZone;

	CameraManager cMan;
	float startMinCamAngle;

	float maxSpeed;

	float sceneChangeTimer;

	void Start () {
		cMan = cameraManager.GetComponent<CameraManager>();
		startMinCamAngle = cMan.minCamAngle;
		// maxSpeed keeps the inspector speed, because CheckTriggers overwrites speedForward every
		// frame.
		maxSpeed = speedForward;
	}
	
	void Update () {	
		SlopePosition();
		CheckTriggers();
		if(UnitySingletonPersistent<GameManager>.Instance.curState != GameManager.GameState.interacting)
			Move();
	}
	void SlopePosition(){
		RaycastHit hit;

		// A line from 1 unit above to 3 units below snaps the player to CameraBlock ground first,
		// then to SingleCamBlock ground; if neither is hit, the player sinks 0.5 units per second.
		if (Physics.Linecast(transform.position + new Vector3(0,1,0), transform.position-new Vector3(0,3,0), out hit, 1 << LayerMask.NameToLayer("CameraBlock"))) {
			transform.position = hit.point;
			
		}
		else if (Physics.Linecast(transform.position + new Vector3(0,1,0), transform.position-new Vector3(0,3,0), out hit, 1 << LayerMask.NameToLayer("SingleCamBlock"))) {
			transform.position = hit.point;
			
		}
		else
		transform.Translate(new Vector3(0,Time.deltaTime*-0.5f,0));

		
	}
	void FixedUpdate(){
		if(vistaZone){
			// Each fixed step moves one ninth of the way to the target; going from 10 toward -1.1
			// gives (80 - 1.1) / 9 ≈ 8.77.
			cMan.minCamAngle = (cMan.minCamAngle*8 - 1.1f)/9;
		}
		else{
			cMan.minCamAngle = (cMan.minCamAngle*8 + startMinCamAngle)/9;
		}
	}
	void CheckTriggers(){
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 0.8f, 1<<LayerMask.NameToLayer("PlayerTrigger") );
		// Flags are cleared every frame, so each holds only while a matching collider lies within
		// 0.8 units.
		vistaZone = false;
		muckZone = false;
		doorZone = false ;
		
		string whereToGo = string.Empty;
		
		foreach (var hit in hitColliders){
				if(hit.tag == "vistaZone")
					vistaZone = true;

				if(hit.tag == "homeZone"){
					doorZone = true;
					// The destination is the apartment from any state other than indoors, and
					// world01 from indoors.
					if(UnitySingletonPersistent<GameManager>.Instance.curState != GameManager.GameState.indoors)
						whereToGo = "apartment";
					else
						whereToGo = "world01";
					
				}
				if(hit.tag == "muckZone")
					muckZone = true;
		}
		
		if(doorZone){
			// The player must stay in a door zone over 0.3 seconds; leaving resets the timer. The
			// level change starts once, in the frame the timer passes it.
			sceneChangeTimer += Time.deltaTime;
			if(sceneChangeTimer > 0.3f && sceneChangeTimer - Time.deltaTime <= 0.3f)
				StartCoroutine(UnitySingletonPersistent<GameManager>.Instance.ChangeLevel(whereToGo));
			
		}
		else sceneChangeTimer = 0;
		
		if(muckZone){
			// A muck zone cuts speed to a third of maxSpeed.
			speedForward = maxSpeed/3;
		}
		else speedForward = maxSpeed;
	}
	void Move(){
		// Crossing a world edge places the player on the adjacent edge, carrying the other
		// horizontal coordinate across, and turns both the player and its velocity by 90 degrees.
		if(transform.position.x > worldSize/2){
			
			transform.position = new Vector3(transform.position.z,transform.position.y,worldSize/2);
			transform.Rotate(new Vector2(0,90));
			rigidbody.velocity = (Quaternion.AngleAxis(90f,Vector3.up) * rigidbody.velocity);
		}
		if(transform.position.x < -worldSize/2){
			transform.position = new Vector3(transform.position.z,transform.position.y,-worldSize/2);
			transform.Rotate(new Vector2(0,90));
			rigidbody.velocity = (Quaternion.AngleAxis(90f,Vector3.up) * rigidbody.velocity);
		}
		if(transform.position.z > worldSize/2){
			transform.position = new Vector3(worldSize/2,transform.position.y,transform.position.x);
			transform.Rotate(new Vector2(0,-90));
			rigidbody.velocity = (Quaternion.AngleAxis(-90f,Vector3.up) * rigidbody.velocity);
		}
		if(transform.position.z < -worldSize/2){
			transform.position = new Vector3(-worldSize/2,transform.position.y,transform.position.x);
			transform.Rotate(new Vector2(0,-90));
			rigidbody.velocity = (Quaternion.AngleAxis(-90f,Vector3.up) * rigidbody.velocity);
		}

		// Sideways speed is smaller by a factor of 1.4; y is carried over from the previous
		// vector.
		moveVector = new Vector3(Input.GetAxis("Horizontal") * (speedForward/1.4f),moveVector.y, Input.GetAxis("Vertical") * speedForward);

		// The player moves only with no wall up to wallCheck and with ground reaching floorCheck;
		// any backward input moves it regardless.
		if(	(!Physics.Linecast(transform.position, wallCheck.position, 1 << LayerMask.NameToLayer("CameraBlock")) 
			&& Physics.Linecast(transform.position+new Vector3(0,0.5f,0),floorCheck.position,1 << LayerMask.NameToLayer("CameraBlock"))) 
			|| Input.GetAxis("Vertical") < 0){

			transform.Translate(moveVector*Time.deltaTime);
		}
		
	}
}
