using UnityEngine;

/// <summary>
/// Very basic script that will equip a specified item when the game starts up, attaching it to the specified attachment point.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour {

	void Start () {

		PlanePartModel[] models = null;
		
		// Detach all points. Don't want any leftover armor.
		var points = GetComponentsInChildren<InvAttachmentPoint>();
		foreach ( var point in points )
			point.Attach(null);

		var visibleItems = new System.Collections.Generic.List<InvGameItem>();
		if(ConstractorController.AirPlaneBodyID == ConstractorController.CurrentHangar.PlaneBodyID)
		{
			models = ConstractorController.CurrentHangar.PlaneParts;
			for(int i = 0, imax = models.Length; i < imax; i++)
			{
				if(models[i] == null)
					continue;
				var item = System.Collections.Generic.ListExtenction.Find(ConstractorController.Items, models[i]);
				if(item != null)
				{
					visibleItems.Add(item);
				}
			}
		}

		if(visibleItems.Count > 0)
		{
			// Get the equipment
			InvEquipment eq = transform.GetComponent<InvEquipment>();
			if (eq == null) eq = transform.gameObject.AddComponent<InvEquipment>();

			// Equip each item
			for ( int i = 0, imax = visibleItems.Count; i < imax; ++i )
				eq.Equip(visibleItems[i]);
		}
		
		ConstractorController.ChangeMaterial(ConstractorController.CurrentHangar.PlaneMaterialID);
		if(ConstractorController.EffectManager != null)
			ConstractorController.EffectManager.Restart();
		
		Destroy(this);
	}
}
