/*
 * Fills one leaderboard row from an IScore, showing its rank and value and choosing the bar sprite
 * by parity: even indexes get the first sprite and odd indexes the second.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterScore : MonoBehaviour {
    public UISprite uiBar;
    public UILabel uiName;
    public UILabel uiRank;
    public UILabel uiScore;
    public UITexture uiImage;

    string id;

    public void Initialize(int index, IScore gcScore) {
        this.uiBar.spriteName = index % 2 == 0 ? "haoyou_09" : "haoyou_10";
        this.id = gcScore.userID;
        this.uiRank.text = gcScore.rank.ToString();
        this.uiScore.text = gcScore.value.ToString();
    }
    
}
