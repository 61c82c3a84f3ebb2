/*
 * Lets any code set this label's text by broadcasting a string message named Name; when Name is
 * empty, the object's name is used.
 */
using UnityEngine;

public class UILabelSetText : MonoBehaviour 
{
    public string Name;

    private UILabel label;

    void Awake()
    {
        Name = string.IsNullOrEmpty (Name) ? this.gameObject.name : Name;

        label = this.gameObject.GetComponent<UILabel> ();

        Messenger.AddListener<string>(Name, SetText);
    }

    private void SetText(string text)
    {
        label.text = text;
    }
}
