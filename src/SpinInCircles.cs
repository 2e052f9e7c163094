/*
 * Turns the object about its vertical axis at speed degrees per second.
 */
using UnityEngine;

public class spinInCircles : MonoBehaviour {
	
	public float speed;
	
	void Start () {
	}
	
	void Update () {
		transform.Rotate(new Vector3(0,Time.deltaTime*speed,0));
	}
}
