/*
 * Drives an animated coin counter from the player's gold. On enable it jumps to the current
 * amount, and whenever gold differs from the counter's target it sets a new target and plays a
 * sound.
 */
using UnityEngine;

[RequireComponent(typeof(UILabelChangingIntNum))]
public class UserCoinsLabel : MonoBehaviour 
{
    private UILabelChangingIntNum changing;
    public AudioClip coinsChangingAudio;

    void Awake()
    {
        changing = GetComponent<UILabelChangingIntNum>();
    }

    void OnEnable()
    {
        changing.currentNum = GamingController.Document.GoldCoins;
    }

    void Update()
    {
        if(changing.TargetNum != GamingController.Document.GoldCoins)
        {
            changing.TargetNum = GamingController.Document.GoldCoins;
            AudioController.PlayEffect(coinsChangingAudio);
        }
    }
}
