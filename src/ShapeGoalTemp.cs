/*
 * Controls a goal pickup that sinks and blinks as GameManager.timeNum rises. While timeNum is
 * below 0.7, it becomes found when the player comes within 1.5 units or when the shared tempGoals
 * flag for its id is already set. Once found, it drifts up two units and spins.
 */
using UnityEngine;

public class ShapeGoalTemp : MonoBehaviour {

	Vector3 startPos;
	public bool found;
	public Color startCol;
	public Color endCol;
	Color indicatorStartCol;
	public Transform indicator;
	HSBColor pickupColor;
	
	public int id;

	float alpha = 1;


	void Start () {
		indicatorStartCol = indicator.renderer.material.color;
		startCol.a = 1;
		startPos = transform.position;
	}
	
	void Update () {
		pickupColor = new HSBColor(startCol);
		pickupColor.h += 0.01f;
		pickupColor.h %= 1;
		pickupColor.b = 0.96f;
		pickupColor.s = 1;
		Mathf.Clamp01(pickupColor.s);
		if(!found){
			// Lerp clamps timeNum, so the goal sinks from its start to 1.6 units below as timeNum
			// goes from 0 to 1.
			transform.position = Vector3.Lerp(startPos,new Vector3(startPos.x,startPos.y-1.6f,startPos.z),UnitySingletonPersistent<GameManager>.Instance.timeNum);
			indicator.renderer.material.color = indicatorStartCol*RenderSettings.ambientLight;
			if(UnitySingletonPersistent<GameManager>.Instance.timeNum <0.7f){
				light.enabled = false;
				alpha = 1;
				if(Physics.OverlapSphere(transform.position,1.5f,1<<LayerMask.NameToLayer("Player")).Length>0 || UnitySingletonPersistent<GameManager>.Instance.tempGoals[id] ){
					// Setting the shared flag lets other readers of tempGoals[id] see this goal as
					// found.
					UnitySingletonPersistent<GameManager>.Instance.tempGoals[id] = true;
					found = true;
					renderer.material.color = startCol;
					indicator.renderer.material.color = startCol;
					light.enabled = true;
					light.color = startCol;
				}
				else{
					pickupColor.a = alpha;
					renderer.material.color = endCol;
				}
			}
			else{
				light.enabled = true;
				pickupColor.s *= (1-UnitySingletonPersistent<GameManager>.Instance.timeNum);
				// Alpha climbs by 0.2 each frame and wraps to 0 once past 1, so the light and the
				// colour blink.
				alpha += 0.2f;
				if(alpha>1) alpha = 0;
				pickupColor.a = 1;
				light.color = new Color(alpha*endCol.r,alpha*endCol.g,alpha*endCol.b);
				Color thisColor = endCol;
				thisColor.a = alpha;
				renderer.material.color = thisColor;
			}
		}
		else{
			transform.Rotate(new Vector3(Time.deltaTime,7*Time.deltaTime,1.5f*Time.deltaTime));
			transform.position = Vector3.Lerp(transform.position,startPos+new Vector3(0,2,0),Time.deltaTime);
			indicator.renderer.material.color = startCol;
			
		}
	}
}
