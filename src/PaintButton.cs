/*
 * When clicked, asks ConstractorController to switch to the next material.
 */
using UnityEngine;

public class PaintButton : MonoBehaviour {

    private void OnClick()
    {
        ConstractorController.ChangeToNextMaterial();
    }
}
