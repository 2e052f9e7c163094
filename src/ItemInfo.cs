/*
 * Gives each item its data and lifetime. On Start the item survives scene loads, snaps to the
 * ground, and reads its name, flavour text, edibility, poison and value from ItemManager's item
 * nodes whose first text line matches its sprite's name. While walking, a loose item counts down
 * its lifetime. When the lifetime runs out, the item is destroyed and the trash count lowered if
 * any camera is within 40 units; otherwise it tries again after 3 to 15 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInfo : MonoBehaviour 
{
	public enum ItemType{ commonTrash, rareTrash, commonShop, rareShop, special }
	public ItemType rarity;
	public Sprite sp;
	public string flavorText;
	public bool edible;
	public int poison;
	public int value;
	private float lifetime;
    private static Dictionary<string, int> itemIndex;

	void Start () 
	{
		// Seconds a loose item lasts before its first removal check.
		lifetime = Random.Range(90f, 630f);
		DontDestroyOnLoad(gameObject);
		transform.position = GameManager.Instance.GetGroundPosition(new Vector2(transform.position.x, transform.position.z)) + new Vector3(0, 0.07f, 0);
		
		sp = GetComponent<SpriteRenderer>().sprite;

		foreach(System.Xml.XmlNode node in UnitySingletonPersistent<GameManager>.Instance.itemManager.itemInfoList)
		{
			
			// InnerText joins all descendant text, so only the part before the first newline is
			// compared; every matching node is applied, and a later one overwrites earlier fields.
			if( node.InnerText.Split( '\n' )[ 0 ] == sp.name ) 
            {
                
				foreach(System.Xml.XmlNode childNode in node.ChildNodes)
				{

                    switch (childNode.Name)
                    {
                        case "name":
                            gameObject.name = childNode.InnerText;
                            break;

                        case "flavorText":
                            flavorText = childNode.InnerText;
                            break;

                        case "edible":
                            // Parse throws on text that is not a valid bool or integer, which
                            // stops Start at that field.
                            edible = System.Boolean.Parse(childNode.InnerText);
                            break;

                        case "poison":
                            poison = System.Int32.Parse(childNode.InnerText);
                            break;

                        case "value":
                            value = System.Int32.Parse(childNode.InnerText);
                            break;

                        default:
                            break;
                    }
				}
			}
		}
	}
	
	void Update () 
	{
		if(UnitySingletonPersistent<GameManager>.Instance.curState == GameManager.GameState.walking)
		{
			if( !UnitySingletonPersistent<GameManager>.Instance.invItems.Contains(transform) )
			{
				lifetime -= Time.deltaTime;
			}
			else 
			{
				// Carried items are held at 400 seconds, so they start counting from there once
				// dropped.
				lifetime = 400;
			}
		}
	}

	void FixedUpdate ()
	{
		if(lifetime <= 0 && UnitySingletonPersistent<GameManager>.Instance.curState == GameManager.GameState.walking)
		{
			lifetime = Random.Range(3.0f, 15.0f);
			float closestCamDistance = 3000;
			
			// Finds the distance to the nearest of all managed cameras.
			foreach(Transform cam in UnitySingletonPersistent<GameManager>.Instance.cMan.cameras)
			{
				float camDistance = Vector3.Distance(cam.position, transform.position );
				if(camDistance < closestCamDistance) closestCamDistance = camDistance;
			}
			
			if(closestCamDistance < 40.0f)
			{
				TrashManager.Instance.trashCount--;
				Destroy(gameObject);
			}
		}
	}
}
