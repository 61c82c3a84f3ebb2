/*
 * Fills an NGUI table with one clickable entry per part of the kind whose button was pressed, then
 * asks the table to lay itself out again. Each entry is named after its part and given the slot
 * name, so clicking it later sets that slot in the config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAirPlaneElementsTable : MonoBehaviour 
{
	public GameObject uiElement;

	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}

	void ButtonClicke(GameObject o)
	{
		// The button name minus its suffix is the slot name, for example "Wing_Button" becomes
		// "Wing" and the database field read is "WingList".
		string name = o.name.Trim();
		name = name.Replace("_Button", string.Empty);

		IList list = Utils.GetModelValue(name + "List", AirPlaneGenerator.database) as IList;

		ClearUIElements();

		foreach(AirPlaneElement element in list)
		{
			GameObject p = (GameObject)Instantiate(uiElement);
			p.transform.parent = transform;

			// Always do this!
			p.transform.localScale = Vector3.one;
			p.transform.localPosition = Vector3.zero;
			p.transform.localRotation = Quaternion.identity;

			p.name = element.element.name;


			UIAirPlaneElement planeElement = p.GetComponent<UIAirPlaneElement>();
			// Setting a component's name renames its GameObject, and UIAirPlaneElement.OnClick
			// reads that name back.
			planeElement.name = element.element.name;
			planeElement.positionName = name;
		}

		gameObject.GetComponent<UITable>().repositionNow = true;
	}

	void ClearUIElements()
	{
		// Destroy is deferred to the end of the frame, so childCount does not shrink while this
		// loop runs.
		for (int i = 0; i< transform.childCount; i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}
}
