/*
 * Spawns sprite trash pickups inside sphere-shaped zones of the loaded scene. Initialize does
 * one-time setup, then rebuilds the item templates, collects the zones and spawns trash.
 * trashCount persists across calls, so spawning tapers toward trashTargetAmount.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrashManager : UnitySingletonPersistent<TrashManager> {

	public Sprite[] itemSprites ;
	public Material itemMaterial;
	List <Transform> trashZones = new List <Transform>() ;
	List <Transform> items = new List <Transform>() ;
	
	public int trashCount;
	public float spawnAmount = 1.6f;
	public int trashTargetAmount = 240;
	
	public void Initialize () {
		// The name doubles as a one-time guard: only the first call loads the material and sprites
		// and keeps the object across scenes.
		if(this.name != " trashManager"){
			this.name = " trashManager";
			itemMaterial = Resources.Load<Material>("itemMaterial");
			DontDestroyOnLoad(gameObject);
			PopulateItemList() ;
		}
		CreateItems();
		
		trashZones.Clear();
		if(GameObject.FindGameObjectWithTag("trashZoneHolder")){
			foreach (Transform child in GameObject.FindGameObjectWithTag("trashZoneHolder").transform) {
				trashZones.Add (child);
			}
			SpawnTrash(spawnAmount);
		}
		else Debug.Log("no trash here..");
		
	}
	void PopulateItemList(){
		itemSprites = Resources.LoadAll<Sprite>("Items") ;
	}
	void CreateItems(){
		items.Clear();
			GameObject newObject ;
			ItemInfo itemData;
			SphereCollider itemBounds;
		foreach(Sprite item in itemSprites){
			newObject = new GameObject("item", new System.Type[] { typeof(SpriteRenderer) }); 
			// Templates stay inactive so they never show up; only clones are activated.
			newObject.SetActive(false);
			newObject.transform.localScale = new Vector3(1.6f,1.6f,1.6f);
			itemData = newObject.AddComponent<ItemInfo>();
			itemBounds = newObject.AddComponent<SphereCollider>() ;
			newObject.layer = LayerMask.NameToLayer("Item");
			newObject.GetComponent<SpriteRenderer>().sprite = item;
			newObject.renderer.material = itemMaterial;
			itemBounds.radius = 0.13f ;
			itemBounds.isTrigger = true;
			items.Add(newObject.transform);
		}
	}
	public void SpawnTrash(float amount){
		// Amount scales with the room left: with 120 of 240 spawned, 1.6 becomes 0.8, and once the
		// target is reached, nothing spawns.
		amount *= Mathf.Clamp01(1-((float)trashCount/trashTargetAmount));
		Transform newTrash;
		int amountSpawned = 0;
		foreach(Transform zone in trashZones){
			// The integer Range excludes its upper end, so with amount 0.8, radius 5 and x scale
			// 2, the bound is 8 and a zone gets 0 to 7 pieces.
			int spawnCount = Random.Range(0,Mathf.FloorToInt(amount*zone.GetComponent<SphereCollider>().radius*zone.localScale.x));
			for(int i = 0; i < spawnCount; i++ ){
				newTrash = (Transform)Instantiate(items[Random.Range(0,items.Count)]
				,Random.insideUnitSphere*zone.GetComponent<SphereCollider>().radius*zone.localScale.x + zone.position
				, Quaternion.Euler(90,Random.Range(0f,360f),0));
				// The random point inside the sphere keeps only its x and z; the GameManager picks
				// the height at ground level.
				newTrash.position = UnitySingletonPersistent<GameManager>.Instance.GetGroundPosition(new Vector2(newTrash.position.x,newTrash.position.z));
				
				
				newTrash.gameObject.SetActive(true);
				
				trashCount+=1;
				amountSpawned +=1;
				
			}
		}
		
		Debug.Log("TRASH IT UP: " + amount + " "+ amountSpawned);
	
	}
}
