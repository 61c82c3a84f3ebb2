/*
 * Whenever the statistics screen is enabled, fills it from PlayerDetails and reroutes the shared
 * coins bar's buy button to broadcast a camera effect for the Details screen.
 */
using UnityEngine;

public class UIDetails : MonoBehaviour
{
    public UILabel labMaxMeter;

    public UILabel labMaxSpeed;

    public UILabel labBestScore;

    public UILabel labPlayTimes;

    public UILabel labVictory;

    void OnEnable()
    {
        // Assigning onClick replaces any handler that another screen set earlier.
        UIEventListener.Get(CoinsBarController.BtnBuy).onClick = (x) => 
        {
            Messenger.Broadcast<float, bool>("UICameraEffect" + UIIdentifier.Details, 0, false);
        };

        labMaxMeter.text = PlayerDetails.MaxMeter.ToString();

        labMaxSpeed.text = PlayerDetails.MaxSpeed.ToString();

        labBestScore.text = PlayerDetails.BestScore.ToString();

        labPlayTimes.text = PlayerDetails.PlayTimes.ToString();

        labVictory.text = PlayerDetails.OnlineWinTimes.ToString();
    }
}
