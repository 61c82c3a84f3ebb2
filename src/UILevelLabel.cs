/*
 * Shows the current level as X followed by its number, and refreshes on enable and on every
 * Restart message.
 */
using UnityEngine;

public class UILevelLabel : MonoBehaviour
{
    private UILabel level;

    void Awake()
    {
        level = GetComponent<UILabel>();

        Messenger.AddListener ("Restart", Restart);
    }

    void OnEnable()
    {
        level.text = string.Format ("X{0}", GamingController.Document.Level);
    }

    private void Restart()
    {
        OnEnable ();
    }
}
