/*
 * Bobs the object up and down between its start height and start height plus height, following a
 * sine of time times period.
 */
using UnityEngine;

public class oceanSwell : MonoBehaviour {

	public float period ;
	public float height = 0.08f;
	Vector3 startPos;

	void Start () {
		startPos = transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(transform.position.x,Mathf.Lerp(startPos.y, startPos.y + height, Mathf.Sin(Time.time*period)/2+0.5f), transform.position.z);
	
	}
}
