/*
 * Shows the coins acquired in the current run as a grouped number, and rewrites the label only
 * when the value changes.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UICoinsGaming : MonoBehaviour 
{
    private UILabel label;

    private int target;

    void Start()
    {
        label = GetComponent<UILabel>();

        if(label == null)
            Destroy(gameObject);

        target = (int)GamingManager.AcquiredCoins;

        // N0 turns 12345 into 12,345 under an English culture.
        label.text = string.Format ("{0:N0}", target);
    }

    void Update()
    {
        if(target != GamingManager.AcquiredCoins)
        {
            target = (int)GamingManager.AcquiredCoins;

            label.text = string.Format ("{0:N0}", target);
        }
    }
}
