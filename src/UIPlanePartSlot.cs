/*
 * One row in the parts list, showing an item's icon, quality background, count and description,
 * set by SetItem. Update keeps the Use checkbox in step with whatever is equipped in the item's
 * slot. Clicking Use equips or unequips the item and saves the plane body. Combine asks for
 * confirmation, and on success it reloads the parent UIItemsTable.
 */
using UnityEngine;

public class UIPlanePartSlot : MonoBehaviour 
{
	private InvGameItem item;

	public UISprite icon;

	public UILabel count;

    public UILabel description;

    public AudioClip changeSound;

	public UISprite elementBg;

    public UICheckbox useButton;

	public GameObject combineButton;

	public string[] iconBgNames;

	public UISprite iconBg;

	public UILabel useLabel;
   
    void Start()
    {
        UIEventListener.Get(useButton.gameObject).onClick = UseButtonClicked;
        UIEventListener.Get(combineButton).onClick = CombineButtonClicked;

		// The label text follows the checkbox state, so it changes whether the click or Update
		// toggled the box.
		useButton.onStateChange = delegate(bool state) {
			useLabel.text = Localization.Localize(state ? "BtnConstractorUsing" : "BtnConstractorUse");
		};
    }
	
	protected void Replace(InvGameItem i)
	{
		NGUITools.PlaySound(changeSound);
        // Puts i into the item's slot and takes back the item that was there. That item's count
        // goes up by one, so it returns to stock. Passing null just unequips.
        InvGameItem off = ConstractorController.Equipment.Replace(item.baseItem.slot, i);
        if (off != null) off.ItemNum++;
	}

	void Update()
	{
        if (ConstractorController.Equipment == null || item == null) {
			return;
		}

       
        // The box counts as checked only when the equipped item has both the same baseItemID and
        // the same quality. The count text is refreshed only when the box becomes unchecked.
        if (ConstractorController.Equipment.GetItem(item.baseItem.slot) != null 
            && ConstractorController.Equipment.GetItem(item.baseItem.slot).baseItemID == item.baseItemID &&
            ConstractorController.Equipment.GetItem(item.baseItem.slot).quality == item.quality)
        {
			if (!useButton.isChecked) {
				useButton.isChecked = true;
			}
		}
		else
		{
			if(useButton.isChecked)
			{
				useButton.isChecked = false;
				count.text = string.Format("x{0}", item.ItemNum);
			}
		}
	}
	
	void UseButtonClicked(GameObject o)
	{
        bool use = useButton.isChecked;
		if(use)
		{
    		// With ItemNum 2, the count drops to 1 and the item is equipped. With 0, an alert is
    		// shown and nothing is equipped, but the save and the count refresh still run.
    		if (item.ItemNum > 0)
			{
				item.ItemNum = item.ItemNum - 1;
                Replace(item);
			}
			else
			{
				UIAlert.Show ("ItemUsingOnOtherPlanes");
			}
		}
		else
		{
			Replace(null);
		}
        
        ConstractorController.SavePlaneBody();
        count.text = string.Format("x{0}", item.ItemNum);
	}
	
	void CombineButtonClicked(GameObject clickedGameObject)
	{
		UIAlert.Show ("CombineParts", UIABtns.YesNo, delegate (int idx) {
			// Button index 0 confirms. The parent has to carry a UIItemsTable, and
			// UIItemsTable.LoadData places entries under it.
			if(idx == 0){
				if(ConstractorController.CombineGameItem(item)){

					transform.parent.GetComponent<UIItemsTable>().LoadData();
				} else {
					UIAlert.Show ("NotEnoughParts");
				}
			}
		});
	}

	public void SetItem (InvGameItem invGameItem) {

		this.item = invGameItem;
        
        description.text = item.GetDescription();

		count.text = string.Format("x{0}", item.ItemNum);

		icon.atlas = item.baseItem.iconAtlas;
		icon.spriteName = item.baseItem.iconName;
        icon.depth = 15;

		icon.MakePixelPerfect ();

		// Needs at least four background names, in the order White, Green, Blue, Purple. Any other
		// quality leaves the background sprite unchanged.
		if (iconBg != null && iconBgNames.Length >= 4) 
		{
			switch (invGameItem.quality) 
			{
				case InvGameItem.Quality.White:
					iconBg.spriteName = iconBgNames[0];
					break;
				case InvGameItem.Quality.Green:
					iconBg.spriteName = iconBgNames[1];
					break;
				case InvGameItem.Quality.Blue:
					iconBg.spriteName = iconBgNames[2];
					break;
				case InvGameItem.Quality.Purple:
					iconBg.spriteName = iconBgNames[3];
					break;
			}
			iconBg.MakePixelPerfect();
		}
	}
}
