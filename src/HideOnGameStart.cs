using UnityEngine;

public class HideOnGameStart : MonoBehaviour {
	
	public bool hide = true;

	void  Start (){
		
		// Hides this object's renderer and every descendant's at start, when the hide flag is set.
		if(hide) HideChildren(transform);
	}
	
	void HideChildren ( Transform parent   ){
			if(renderer){
			renderer.enabled = false;
				
			}
			
		// Recursion covers grandchildren, so a whole nested hierarchy goes invisible.
		foreach(Transform child  in parent  ){
			if(child.childCount != 0){
			HideChildren(child);
				
			}
			if(child.renderer){
			child.renderer.enabled = false;
				
			}
		}
	}
	
	void UnHideChildren ( Transform parent  ){
			if(renderer){
			renderer.enabled = true;
				
			}
			
		foreach(Transform child   in parent   ){
			if(child.childCount != 0){
			UnHideChildren(child);
				
			}
			if(child.renderer){
			child.renderer.enabled = true;
				
			}
		}
	}
}
