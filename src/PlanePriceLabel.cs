/*
 * Shows the current material price on the UILabel of this object, updating each time
 * ConstractorController raises OnMaterialPriceChange after Start subscribes. The label is fetched
 * lazily and cached.
 */
using UnityEngine;

public class PlanePriceLabel : MonoBehaviour {

	public string priceFormat = "{0:#,0}";

	private UILabel priceLabel = null;
	private UILabel PriceLabel
	{
		get
		{
			if (priceLabel == null) 
			{
				priceLabel = GetComponent<UILabel> ();
			}
			return priceLabel;
		}
	}

	private void Start () 
	{
		ConstractorController.OnMaterialPriceChange += OnPriceChange;
	}

    private void OnPriceChange(bool isUsing)
	{
		int price = ConstractorController.CurrentMaterialPrice;
		// A negative price hides the label. When the material is in use the label reads "Using".
		// Zero shows "0". Any other price goes through priceFormat, so 12345 becomes "12,345"
		// under a culture that groups with commas.
		if (PriceLabel != null && price >= 0)
		{
			if (isUsing) {
				PriceLabel.text = "Using";
			} else {
				PriceLabel.text = price > 0 ? string.Format (priceFormat, price) : "0";
			}
			PriceLabel.enabled = true;
		}
		else if (PriceLabel != null)
		{
			PriceLabel.enabled = false;
		}
	}
}
