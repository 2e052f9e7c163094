using UnityEngine;

public class followPlayer : MonoBehaviour {
	
	public Transform target;

	// Update is called once per frame
	void Update () {
		// Tracks the target on the ground plane only, keeping this object's own height.
		transform.position = new Vector3(target.position.x,transform.position.y,target.position.z);
	}
}
