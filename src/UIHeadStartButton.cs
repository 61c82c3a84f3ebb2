/*
 * Offers the head-start purchase only when the player holds enough gold. On enable it hides itself
 * if coins fall short and otherwise shows the price. It also hides after a click or when a Restart
 * message arrives.
 */
using UnityEngine;

public class UIHeadStartButton : MonoBehaviour 
{
    public UILabel PriceLabel;

    public string PriceFormat = "{0:0}";

    void Awake()
    {
        Messenger.AddListener ("Restart", Restart);
    }

    void OnEnable()
    {
        if(GamingController.Document.GoldCoins < PlaneProperties.HeadStartPrice)
        {
            gameObject.SetActive (false);
            return;
        }

        PriceLabel.text = string.Format (PriceFormat, PlaneProperties.HeadStartPrice);
    }

    void OnClick()
    {
        GamingManager.HeadStart();

        gameObject.SetActive (false);
    }

    private void Restart()
    {
        gameObject.SetActive (false);
    }
}
