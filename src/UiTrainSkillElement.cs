/*
 * Shows one trainable skill: its icon, a localized description with a percentage, a price, a row
 * of level sprites and an upgrade button. Setting Skill reads the saved level from the user
 * document, adds level 0 when none is saved, and hides the button and price once the level reaches
 * the number of level prices. Upgrading subtracts the current level's price from gold, increments
 * and saves the level, and redraws. Without enough coins, it asks whether to open the Bank.
 */
using UnityEngine;
using System;

public class UiTrainSkillElement : MonoBehaviour 
{
    public UISprite image;
    public UILabel description;

    public GameObject price;

    public GameObject upgradeButton;

    public UISprite[] skillLevelProgress;

    private int currentLevel = 0;

    private TrainSkillModel thisSkill;

    public TrainSkillModel Skill
    {
        get
        {
            return thisSkill;
        }
        set
        {
            thisSkill = value;

            ResetData ();
        }
    }

    public string Description
    {
        get
        {
            var val = Skill.levelAmount [currentLevel];

            string per;

            switch ( Skill.skillType )
            {
                case InvStat.Identifier.HeadStartPrice:
                case InvStat.Identifier.RevivalPrice:
                    // Price multipliers read as a discount, so 0.8 shows 20%.
                    per = (1 - val).ToString ("P0");
                    break;
                case InvStat.Identifier.MultiplyMeters:
                    // Shown as is, so 1.5 gives 150%.
                    per = val.ToString ("P0");
                    break;
                default:
                    // Other multipliers read as a bonus, so 1.25 gives 25%.
                    per = (val - 1).ToString ("P0");
                    break;
            }

            return string.Format ( Localization.Localize ( "Skill-" + Skill.skillType.ToString () ), per);
        }
    }

    void Start()
    {
        UIEventListener.Get (upgradeButton).onClick = OnUpgradeButtonClick;
    }

    public void ResetData()
    {
        // TryGetValue also loads currentLevel; on a miss it is set to 0, and that 0 is stored.
        if (GamingController.Document.skillLevels.TryGetValue ((int)Skill.skillType, out currentLevel))
        {
            Progress ();

            if (currentLevel >= Skill.levelPrice.Length)
            {
                upgradeButton.SetActive (false);

                price.SetActive (false);
            }
        }
        else
        {
            GamingController.Document.skillLevels.Add ((int)Skill.skillType, currentLevel);
        }

        if (price.activeSelf)
        {
            price.GetComponentInChildren<UILabel> ().text = currentLevel >= Skill.levelPrice.Length ? string.Empty : Skill.levelPrice [currentLevel].ToString ();
        }

        description.text = Description;

        image.spriteName = Skill.imageName;

        image.MakePixelPerfect ();
    }

    private void OnUpgradeButtonClick(GameObject o)
    {
        var val = thisSkill.levelPrice [currentLevel];

        if (GamingController.Document.GoldCoins - val < 0)
        {
            UIAlert.Show("BuyMoreCoins", UIABtns.YesNo, (idx)=>
            {
                // Index 0 counts as yes, and it switches the camera to the Bank, passing Hangar
                // and Main along.
                if(idx == 0)
                Messenger.Broadcast<UIIdentifier, UIIdentifier[]>("UI3DCameraChange", UIIdentifier.Bank, new UIIdentifier[] { UIIdentifier.Hangar, UIIdentifier.Main});
            });
        }
        else
        {
            GamingController.Document.GoldCoins = GamingController.Document.GoldCoins - val;

            currentLevel += 1;

            Progress ();

            GamingController.Document.skillLevels[(int)Skill.skillType] = currentLevel;

            GamingController.SaveUserDocument ();

            ResetData ();
        }
    }

    private void Progress()
    {
        for (int i = 0; i < skillLevelProgress.Length; i++ )
        {
            // At level 2, progress sprites 0 and 1 get the first sprite.
            skillLevelProgress [i].spriteName = i <= currentLevel - 1 ? "xunlian_05" : "xunlian_06";
        }
    }
}
