/*
 * Button handlers that pass drop, keep, eat and burn to the shared GameManager, which makes its
 * own checks for each action.
 */
using UnityEngine;

public class UIEventHandler : MonoBehaviour 
{	
	public void DropButton ()
	{
		UnitySingletonPersistent<GameManager>.Instance.DropItem();
	}
	
	public void KeepButton ()
	{
		UnitySingletonPersistent<GameManager>.Instance.KeepItem();
	}
	
	public void EatButton ()
	{
		UnitySingletonPersistent<GameManager>.Instance.EatItem();
	}
	
	public void BurnButton ()
	{
		UnitySingletonPersistent<GameManager>.Instance.BurnItem();
	}
}
