/*
 * Watches the current 3D-camera UI. When the player leaves the Bank screen and DoShop was not
 * called during that visit, it requests ad content once.
 */
using UnityEngine;

public class ShoppingMonitor : MonoBehaviour
{
    private bool shopping = false;

    private static bool noShop;
    public static void DoShop()
    {
        noShop = false;
    }

    void Update()
    {
        if(UI3DCameraControl.CurrentUI == UIIdentifier.Bank && !shopping)
        {
            shopping = true;

            // DoShop clears this flag, so if it is still true on exit, DoShop was not called
            // during the visit.
            noShop = true;
        }

        if(UI3DCameraControl.CurrentUI != UIIdentifier.Bank && shopping)
        {
            shopping = false;

            if(noShop)
            {
                ADManager.Singleton.PlayHavenRequestContent(gameObject);

                noShop = false;
            }
        }
    }
}
