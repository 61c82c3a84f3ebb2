using UnityEngine;

/// <summary>
/// A UI slot that shows one item (its icon and name) and swaps it on click: clicking a slot while
/// holding an item puts the held item there and picks up the one it replaces; clicking with empty
/// hands picks the slot's item up.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	static InvGameItem mHeldItem;

	InvGameItem mShownItem;

	/// <summary>
	/// The item this slot observes.
	/// </summary>
	abstract protected InvGameItem observedItem { get; }

	/// <summary>
	/// Puts the item in the slot (null takes it out) and returns the item it replaced.
	/// </summary>
	abstract protected InvGameItem Replace (InvGameItem item);

	void OnClick ()
	{
		if (mHeldItem != null)
		{
			mHeldItem = Replace(mHeldItem);
		}
		else if (observedItem != null)
		{
			mHeldItem = Replace(null);
		}
	}

	void Update ()
	{
		InvGameItem item = observedItem;
		if (item == mShownItem) return;
		mShownItem = item;

		InvBaseItem baseItem = (item != null) ? item.baseItem : null;

		if (icon != null)
		{
			if (baseItem == null || baseItem.iconAtlas == null)
			{
				icon.enabled = false;
			}
			else
			{
				icon.atlas = baseItem.iconAtlas;
				icon.spriteName = baseItem.iconName;
				icon.enabled = true;
			}
		}

		if (label != null) label.text = (item != null) ? item.name : "";
	}
}
