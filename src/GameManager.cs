/*
 * Shared game state reached through UnitySingletonPersistent: the current mode, player resources,
 * carried items and the day clock. Every scene load reruns Initialize, which finds the player and
 * camera manager, and outside the indoors state also the item UI objects. Each frame, ItemCursor
 * picks the nearest item and HandleInteractions switches between walking and interacting. It also
 * applies the drop, keep, eat and burn actions, which UI buttons can also call. While walking,
 * DayNightCycle advances timeNum and tints ambient light, fog and camera 2's background. Indoors,
 * Sleep runs every frame and ends the day once it is late and the player has eaten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : UnitySingletonPersistent<GameManager> 
{
	public enum GameState{ mainMenu, walking, interacting, indoors }
	public GameState curState = GameState.walking;
	public CameraManager cMan;
	public Player playerScript;
    public ItemManager itemManager;
	public Transform player;
	public Transform itemCursor;
	/// <summary>
	/// Radius searched for items around the player; interactDistance is the shorter range where
	/// Interact works and the cursor sits at item height.
	/// </summary>
	private float cursorDistance = 2.2f;
	private float interactDistance = 0.8f;
	/// <summary>
	/// Item chosen by ItemCursor or key 1; every item action works on it, so it must be set before
	/// they run.
	/// </summary>
	private Transform closestItem;
	private float distToClosestItem;
	public List<Transform> chestItems = new List<Transform>();
	/// <summary>
	/// Carried items, capped at 5 by KeepItem; every carried item except the one being inspected is
	/// parked 15 units below the player.
	/// </summary>
	public List<Transform> invItems = new List<Transform>();
	private Canvas itemCanvas;
	private GUITexture itemPreview;
	private GUIText itemText;
	public bool[] tempGoals = new bool[10];
	public int weekDay = 3; //0 = mon | 1 = tue | 2 = wed | 3 = thu | 4 = fri | 5 = sat | 6 = sun
	/// <summary>
	/// Fraction of the day, starting at 0; incinerator drain begins after 0.6 and sleeping is
	/// allowed after 0.75.
	/// </summary>
	public float timeNum = 0;
	/// <summary>
	/// At 4.25 minutes, timeNum rises by 1 over 255 seconds of walking.
	/// </summary>
	public float dayLengthInMinutes = 4.25f;
	public float municipalCredits = 0;
	public float crystalFish = 0;
	public float goldCoins = 0;
	public float health = 100;
	public int incineratorCharges = 30;
	public bool hasEatenToday = false;
	public int trashBurnedToday = 0;
	public float sensitivityH = 30;
	private float incineratorDepletionTimer = 0;
	private HSBColor ambientHSB;
	private HSBColor skyHSB;
	private HSBColor fogHSB;
	
	/// <summary>
	/// Runs Initialize again so references point to the new scene's objects.
	/// </summary>
	void OnLevelWasLoaded (int level)
	{
		Initialize();
	}
	
	void Start ()
	{
		gameObject.name = " GameManager";
		// Added here so ChangeLevel can find SceneTransition on this object.
		gameObject.AddComponent<SceneTransition>();
		Initialize();
	}
	
	void Initialize ()
	{
		UnitySingletonPersistent<TrashManager>.Instance.Initialize();
		
		cMan = FindObjectOfType(typeof(CameraManager)) as CameraManager;
		player = GameObject.Find("Player").transform;
		playerScript = player.GetComponent<Player>();
		
		// Indoors the item UI lookups are skipped; Update and HandleInteractions check the same
		// state before touching the item UI.
		if(curState != GameState.indoors)
		{
			itemManager = GameObject.Find("ItemManager").GetComponent<ItemManager>();
			itemCanvas = GameObject.Find("ItemCanvas").GetComponent<Canvas>();
			itemPreview = GameObject.Find("ItemPreview").GetComponent<GUITexture>();
			itemText = GameObject.Find("ItemText").GetComponent<GUIText>();
			itemCursor = GameObject.Find("ItemCursor").transform;
			// Starts the preview panel far below the screen; HandleInteractions then eases it
			// toward -1500 or -231.
			itemPreview.pixelInset = new Rect(itemPreview.pixelInset.x, -900, itemPreview.pixelInset.width, 
			                                  itemPreview.pixelInset.height);
		}
	}
	
	void Update () 
	{
		if(curState != GameState.indoors)
		{
			ItemCursor();
		}
		HandleInteractions();
		
		if(curState == GameState.walking) 
		{
			DayNightCycle();
		}
		
		if( Input.GetKeyDown(KeyCode.Backspace) )
		{
			// Loads world01 at once, without ChangeLevel's fade or state change.
			Application.LoadLevel("world01");
		}
		
		incineratorDepletionTimer += Time.deltaTime;
		
		// The timer keeps counting before timeNum reaches 0.6, so the first charge drops on the
		// first frame after 0.6, then one every 3 seconds or so, in any state.
		if(incineratorDepletionTimer > 3 && timeNum > 0.6f)
		{
			incineratorDepletionTimer = 0;
			incineratorCharges--;
		}
	}
	
	/// <summary>
	/// Sets the item down at the ground hit below its x and z plus 0.07; with no ground hit it goes
	/// to the origin plus 0.07.
	/// </summary>
	public void DropItem()
	{
		curState = GameState.walking;
		closestItem.position = GetGroundPosition(new Vector2(closestItem.position.x, closestItem.position.z)) + new Vector3(0, 0.07f, 0);
		if(invItems.Contains(closestItem))
		{
			invItems.Remove(closestItem);
		}
		
		itemText.text = string.Empty;
	}

	/// <summary>
	/// With 5 items carried nothing happens and the state stays interacting; otherwise the item is
	/// added once, parked, deselected, and walking resumes.
	/// </summary>
	public void KeepItem()
	{
		if(invItems.Count < 5)
		{
			itemText.text = string.Empty;
			if(!invItems.Contains(closestItem)) invItems.Add(closestItem);
			
			closestItem.position = player.position - new Vector3(0, 15, 0);
			closestItem = null;
			
			curState = GameState.walking;
		}
	}

	/// <summary>
	/// Only edible items are eaten; eating sets hasEatenToday, which Sleep requires. A non-edible
	/// item leaves everything unchanged.
	/// </summary>
	public void EatItem()
	{
		if(closestItem.GetComponent<ItemInfo>().edible)
		{
			if(invItems.Contains(closestItem))
			{
				invItems.Remove(closestItem);
			}
			
			Destroy(closestItem.gameObject);
			TrashManager.Instance.trashCount--;
			
			hasEatenToday = true;
		
			curState = GameState.walking;
		}
	}
	
	/// <summary>
	/// Needs a charge; trashBurnedToday later feeds the credit payout in Sleep.
	/// </summary>
	public void BurnItem()
	{
		if(incineratorCharges > 0)
		{
			if(invItems.Contains(closestItem))
			{
				invItems.Remove(closestItem);
			}
			
			Destroy(closestItem.gameObject);
			TrashManager.Instance.trashCount--;
			trashBurnedToday++;
			incineratorCharges--;
		
			curState = GameState.walking;
		}
	}

	void HandleInteractions()
	{
		// The panel height is read, moved a share of the way toward the state's target each frame,
		// and written back at the end.
		float itemInspectTargetHeight = 0;
		
		if(curState != GameState.indoors)
		{
			itemInspectTargetHeight = itemPreview.pixelInset.y;
		}

		switch(curState)
		{
			case GameState.walking:
				if(itemCanvas) itemCanvas.enabled = false;
				Screen.lockCursor = true;
				
				itemInspectTargetHeight = Mathf.Lerp(itemInspectTargetHeight, -1500, Time.deltaTime * 5.0f);
				
				// Interact picks up the cursor's item only inside interactDistance; key 1 instead
				// inspects the first carried item.
				if(Input.GetButtonDown("Interact") && distToClosestItem < interactDistance)
				{
					curState = GameState.interacting;
					itemPreview.texture = closestItem.GetComponent<SpriteRenderer>().sprite.texture;
					itemText.text = closestItem.GetComponent<ItemInfo>().flavorText;
				}
				else if(Input.GetKeyDown(KeyCode.Alpha1) && invItems.Count > 0)
				{
					curState = GameState.interacting;
					closestItem = invItems[0];
					itemPreview.texture = closestItem.GetComponent<SpriteRenderer>().sprite.texture;
					itemText.text = closestItem.GetComponent<ItemInfo>().flavorText;
				}
				break;
				
			case GameState.interacting:
				if(itemCanvas) itemCanvas.enabled = true;
				Screen.lockCursor = false;
				
				// The inspected item is pulled toward the player's wallCheck point, covering 13 ×
				// frame time of the remaining gap each frame.
				closestItem.position = Vector3.Lerp(closestItem.position, playerScript.wallCheck.position, Time.deltaTime * 13.0f);
				itemInspectTargetHeight = Mathf.Lerp(itemInspectTargetHeight, -231, Time.deltaTime * 5.0f);
				
				if(Input.GetKeyDown(KeyCode.Space))
				{
					DropItem();
				}
				else if(Input.GetKeyDown(KeyCode.Y) && invItems.Count < 5)
				{
					KeepItem();
				}
				else if(Input.GetKeyDown(KeyCode.U))
				{
					EatItem();
				}
				else if(Input.GetKeyDown(KeyCode.I) && incineratorCharges > 0)
				{
					BurnItem();
				}
				break;
			
			case GameState.indoors:
				Sleep();
				break;
		}
		
		foreach(Transform item in invItems)
		{
			if(item != closestItem)
			{
				item.position = player.position - new Vector3(0, 15, 0);
			}
		}

		if(curState != GameState.indoors)
		{
			itemPreview.pixelInset = new Rect(itemPreview.pixelInset.x, itemInspectTargetHeight, itemPreview.pixelInset.width, itemPreview.pixelInset.height);
			// The text follows the panel, 40 pixels right of it and 80 above.
			itemText.pixelOffset = new Vector2(itemPreview.pixelInset.x + 40, itemPreview.pixelInset.y + 80);
		}
	}

	/// <summary>
	/// While walking, the nearest Item-layer collider within cursorDistance becomes closestItem and
	/// the cursor eases toward it, sitting 0.3 lower when out of reach. With no item in range the
	/// cursor heads to y -10 under the player. In other states closestItem is left as it is, so the
	/// inspected item stays selected, and the distance stays 1000.
	/// </summary>
	void ItemCursor ()
	{
		Vector3 targetPosition = new Vector3(player.position.x, -10, player.position.z);
		distToClosestItem = 1000.0f;
		
		switch(curState)
		{
		case GameState.walking:
			Collider[] collidersFound = Physics.OverlapSphere(player.position, cursorDistance, 1 << LayerMask.NameToLayer("Item"));
			if(collidersFound.Length > 0)
			{
				float shortestDist = 1000;
				foreach(Collider itemCol in collidersFound)
				{
					float itemDist = Vector3.Distance(itemCol.transform.position, player.position);
					if(itemDist < shortestDist)
					{
						shortestDist = itemDist;
						closestItem = itemCol.transform;
					}
				}
				distToClosestItem = shortestDist;
				targetPosition = closestItem.position;
				if(shortestDist > interactDistance)
				{
					targetPosition.y -= 0.3f;
				}
			}
			else
			{
				closestItem = null;
			}
				
				break;
		}
		
		itemCursor.position = Vector3.Lerp(itemCursor.position, targetPosition, Time.deltaTime * 17.0f);
	}

	public void Sleep()
	{
		// Example: with 6 items burned, credits rise by 15 plus a random 0..6 divided by a random
		// 3..3.5, so by at most 17. Charges return to 30 and weekDay wraps from 6 to 0.
		if(timeNum > 0.75f && hasEatenToday)
		{
			Debug.Log("SLEPT");
			hasEatenToday = false;
			incineratorCharges = 30;
			municipalCredits += 15 + ( Random.Range(0.0f, trashBurnedToday) / (Random.Range(3.0f, 3.5f)) );
			trashBurnedToday = 0;
			timeNum = 0;
			weekDay++;
			if(weekDay > 6) weekDay = 0;
		}
	}

	/// <summary>
	/// Every channel lerps on timeNum or a power of it; Mathf.Lerp clamps t to 0..1, so colours
	/// stop changing at timeNum 1 until Sleep resets it.
	/// </summary>
	void DayNightCycle ()
	{
		timeNum += Time.deltaTime / (60 * dayLengthInMinutes);
			
		// Converting the current colour keeps its alpha; hue, saturation and brightness are
		// replaced.
		ambientHSB = new HSBColor(RenderSettings.ambientLight);
		ambientHSB.h = Mathf.Lerp(1.0f, 0.65f, timeNum * timeNum);
		ambientHSB.b = Mathf.Lerp(1.0f, 0.5f, timeNum * timeNum * timeNum);
		ambientHSB.s = Mathf.Lerp(0.0f, 0.35f, timeNum * timeNum * timeNum);
		
		RenderSettings.ambientLight = ambientHSB.ToColor();
			
		fogHSB = new HSBColor(RenderSettings.fogColor);

		// Fog hue falls from 0.14 to 0 over the first fifth of the day, then restarts near 1,
		// which is the same point on the colour wheel, and heads toward 0.67.
		if(timeNum < 0.2f)
		{
			fogHSB.h = Mathf.Lerp(0.14f, 0.0f, timeNum / 0.2f);
		}
		else
		{
			fogHSB.h = Mathf.Lerp(1.0f, 0.67f, 
			                      (timeNum - 0.2f * (1 - timeNum)) * (timeNum - 0.2f * (1 - timeNum)) * (timeNum - 0.2f * (1 - timeNum)));
		}

		fogHSB.b = Mathf.Lerp(1.0f, 0.32f, timeNum * timeNum);
		fogHSB.s = Mathf.Lerp(0.12f, 0.56f, timeNum);

		RenderSettings.fogColor = fogHSB.ToColor();
		RenderSettings.fogDensity = Mathf.Lerp(0.014f, 0.010f, timeNum);
		
		skyHSB = new HSBColor(cMan.cameras[2].camera.backgroundColor);
		
		if(timeNum < 0.3f)
		{
			skyHSB.h = Mathf.Lerp(0.5f, 0.36f, timeNum / 0.3f);
			skyHSB.s = Mathf.Lerp(0.24f, 0.5f, timeNum / 0.3f);
			skyHSB.b = Mathf.Lerp(0.8f, 1.0f, timeNum / 0.3f);
		}
		else
		{
			// With u = timeNum - 0.3 × (1 - timeNum), hue uses u squared and brightness u to the
			// fifth; timeNum 0.5 gives u 0.35, hue about 0.394 and brightness about 0.997.
			skyHSB.h = Mathf.Lerp(0.36f, 0.64f,           (timeNum - 0.3f * (1 - timeNum))  * (timeNum - 0.3f * (1 - timeNum)) );
			skyHSB.b = Mathf.Lerp(1.0f, 0.4f,     (timeNum - 0.3f * (1 - timeNum)) * (timeNum - 0.3f * (1 - timeNum)) * (timeNum - 0.3f * (1 - timeNum)) * (timeNum - 0.3f * (1 - timeNum)) * (timeNum - 0.3f * (1 - timeNum))  );
			
			if(timeNum < 0.8f)
			{
				skyHSB.s = Mathf.Lerp(0.5f, 0.88f, (timeNum - 0.8f * (1 - timeNum)) * (timeNum - 0.8f * (1 - timeNum)) );
			}
			else
			{
				skyHSB.s = Mathf.Lerp(0.88f, 0.44f, (timeNum - 0.8f * (1 - timeNum)) * (timeNum - 0.8f * (1 - timeNum)) );
			}
		}
		
		cMan.cameras[2].camera.backgroundColor = skyHSB.ToColor();
	}

	/// <summary>
	/// Casts straight down from y 18 to y -4 at x = input.x, z = input.y, trying CameraBlock and
	/// then SingleCamBlock, and returns the first hit or Vector3.zero.
	/// </summary>
	public Vector3 GetGroundPosition (Vector2 input)
	{
		Vector3 groundPos;
		RaycastHit raycast;

		if ( Physics.Linecast (new Vector3(input.x, 18, input.y), new Vector3(input.x, -4, input.y), 
		                       out raycast, 1 << LayerMask.NameToLayer("CameraBlock")) )
		{
			groundPos = raycast.point;
		}
		else if( Physics.Linecast (new Vector3(input.x, 18, input.y), 
		        new Vector3(input.x, -4, input.y), out raycast, 1 << LayerMask.NameToLayer("SingleCamBlock")) )
		{
			groundPos = raycast.point;
		}
		else
		{
			groundPos = Vector3.zero;
		}

		return groundPos;
	}
	
	/// <summary>
	/// Coroutine: starts a fade-out, waits the seconds BeginFade returns, and sets the state for
	/// world01 or apartment before loading, so Initialize sees it. Other names keep the current
	/// state.
	/// </summary>
	public IEnumerator ChangeLevel (string levelName)
	{
		float fadeTime = GetComponent<SceneTransition>().BeginFade(1);
		
		yield return new WaitForSeconds(fadeTime);
		
		if(levelName == "world01")
		{
			UnitySingletonPersistent<GameManager>.Instance.curState = GameManager.GameState.walking;
		}
		else if(levelName == "apartment")
		{
			UnitySingletonPersistent<GameManager>.Instance.curState = GameManager.GameState.indoors;
		}
		
		Application.LoadLevel(levelName);
	}
}
