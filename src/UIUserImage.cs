/*
 * Cycles the profile picture among Facebook, Game Center and a default sprite, stored as
 * PlayerDetails.ImageIdx 0, 1 or 2. Each live instance registers in a static list, so a click on
 * one instance refreshes them all. When the chosen source has no texture, ShowImage falls through
 * to the next source.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUserImage : MonoBehaviour
{
    private UITexture FBImage;

    private UITexture GCImage;

    private UISprite DefImage;

    private static bool fb;

    private static bool gc;

    public static List<UIUserImage> UIUserImages = new List<UIUserImage>();

    void Awake()
    {
        FBImage = transform.FindChild("Facebook").GetComponent<UITexture>();
        GCImage = transform.FindChild("GameCenter").GetComponent<UITexture>();
        DefImage = transform.FindChild("Default").GetComponent<UISprite>();

        UIUserImage.UIUserImages.Add (this);
    }

    void OnDestroy()
    {
        UIUserImages.Remove (this);
    }

    /// <summary>
    /// Returns the texture for the stored index, or null for the default choice or when the chosen
    /// source has no image.
    /// </summary>
    public static Texture Image
    {
        get
        {
            switch (PlayerDetails.ImageIdx)
            {
                case 0:
                    if(FacebookInitialize.UserImage)
                        return FacebookInitialize.UserImage;
                    break;

                case 1:
                    if(GameCenterInitialize.UserImage)
                        return GameCenterInitialize.UserImage;
                    break;

                case 2:
                    return null;
            }

            return null;
        }
    }

    void OnClick()
    {
        PlayerDetails.ImageIdx++;

        // Wraps the index back to 0 after 2.
        if(PlayerDetails.ImageIdx > 2)
            PlayerDetails.ImageIdx = 0;

        ClickAll();
    }

    void OnEnable()
    {
        Refresh(false);
    }

    void Refresh(bool isClick)
    {
        if(FacebookInitialize.UserImage)
        {
            FBImage.mainTexture = FacebookInitialize.UserImage;
        }

        // Enabled only when a texture has been assigned, either now or on an earlier refresh.
        FBImage.enabled = FBImage.mainTexture;

        if(GameCenterInitialize.UserImage)
        {
            GCImage.mainTexture = GameCenterInitialize.UserImage;
        }

        GCImage.enabled = GCImage.mainTexture;

        ShowImage(isClick);
    }

    private void ShowImage(bool isClick)
    {
        switch (PlayerDetails.ImageIdx)
        {
        case 0:
            if(!FBImage.enabled)
            {
                if(isClick)
                {
                    // After a click, a missing source is skipped by clicking again, which stores
                    // the next index and refreshes every instance; the default at 2 always shows,
                    // so this ends.
                    OnClick();
                }
                else
                {
                    // On a plain refresh, the next source is only displayed and the stored index
                    // is left unchanged.
                    goto case 1;
                }
            }
            else
            {
                GCImage.enabled = false;
                DefImage.enabled = false;
            }

            break;
        case 1:
            if(!GCImage.enabled)
            {
                if(isClick)
                {
                    OnClick();
                }
                else
                {
                    goto case 2;
                }
            }
            else
            {
                FBImage.enabled = false;
                DefImage.enabled = false;
            }
            break;
        case 2:
            FBImage.enabled = false;
            GCImage.enabled = false;
            DefImage.enabled = true;
            break;
        }
    }

    private static void ClickAll()
    {
        foreach(var image in UIUserImages)
        {
            image.Refresh(true);
        }
    }

    public static void RefreshAll()
    {
        foreach(var image in UIUserImages)
        {
            image.Refresh(false);
        }
    }
}
