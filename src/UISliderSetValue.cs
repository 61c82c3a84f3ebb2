/*
 * Lets other code set this slider's value by broadcasting a float under Name, which defaults to
 * the object's name; the listener is removed on destroy.
 */
using UnityEngine;

public class UISliderSetValue : MonoBehaviour 
{
    public string Name;

    private UISlider slider;

    void Awake()
    {
        Name = string.IsNullOrEmpty (Name) ? this.gameObject.name : Name;

        slider = this.gameObject.GetComponent<UISlider> ();

        Messenger.AddListener<float>(Name, SetValue);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<float>(Name, SetValue);
    }

    private void SetValue(float val)
    {
        slider.sliderValue = val;
    }
}
