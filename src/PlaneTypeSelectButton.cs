/*
 * A button that selects a plane body. A CommingSoon button destroys itself in Start. Otherwise
 * Update shows its sprite only while its planeBodyId matches the current hangar body. A click
 * unequips that body, makes it current, saves it and scrolls the list to it.
 */
using UnityEngine;

public class PlaneTypeSelectButton : MonoBehaviour {

    public UISprite sprite;

    public PlaneTypeSelectButtonType buttonType = PlaneTypeSelectButtonType.CommingSoon;

    public int planeBodyId = -1;

    void Start () {

		if (buttonType == PlaneTypeSelectButtonType.CommingSoon) {
			Destroy(gameObject);
			return;
		}
        Refresh();
	}

    void Update() 
    {
        bool isCurrentBody = this.planeBodyId == ConstractorController.CurrentHangar.PlaneBodyID;
        // The sprite is written only when its state changes, so frames where nothing changes do no
        // UI work.
        if (sprite.enabled != isCurrentBody)
        {
            sprite.enabled = isCurrentBody;
        }
	}

    void OnClick()
    {
		if (buttonType == PlaneTypeSelectButtonType.CommingSoon) 
        {
			return;
		}

        ConstractorController.UnEquip(planeBodyId);
        ConstractorController.SetCurrentUsingPlaneBodyId(planeBodyId);
        ConstractorController.SavePlaneBody();
        
        Refresh();
    }

    void Refresh()
    {
        if (this.planeBodyId == ConstractorController.CurrentHangar.PlaneBodyID)
        {
            // Springs the enclosing draggable panel, at strength 8, by the negated local position
            // of this button's parent, which brings the current body into view.
            SpringPanel.Begin(NGUITools.FindInParents<UIDraggablePanel>(gameObject).gameObject, -this.transform.parent.localPosition, 8.0f);
        }
    }
}
