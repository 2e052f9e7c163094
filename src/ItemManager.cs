/*
 * Parses the assigned XML text on Start and keeps every item element for ItemInfo to search.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour 
{
	public TextAsset infoAsset;
	public System.Xml.XmlNodeList itemInfoList;
	
	void Start () 
	{
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(infoAsset.text);
		itemInfoList = xmlDoc.GetElementsByTagName("item");
	}
}
