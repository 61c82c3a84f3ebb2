/*
 * Shows a level-up popup, which Awake starts hidden. Show resets the tween and plays it forward
 * with the formatted levels and a sound. The OK button plays the tween in reverse, and the
 * finished reverse tween hides the panel.
 */
using UnityEngine;

public class LevelUpController : MonoBehaviour
{
    public UITweener Tweener;
    public UILabel ContentLabel;
    public GameObject OKButton;
    private GameObject _gameObject;

    public AudioClip levelUpAudio;

    void Awake()
    {
        _gameObject = gameObject;
        _gameObject.SetActive(false);

        UIEventListener.Get(OKButton).onClick = OnOKButtonClick;
        Tweener.onFinished = OnTweenFinish;
    }

    public void Show(int preLevel, int curLevel)
    {
        // Resetting first makes a popup that is shown again start from its beginning.
        Tweener.Reset();

        _gameObject.SetActive(true);
        ContentLabel.text = string.Format(Localization.Localize("LevelUp"), preLevel, curLevel);
        Tweener.Play(true);

        AudioController.PlayEffect(levelUpAudio);
    }

    #region UIEventListener
    void OnOKButtonClick(GameObject o)
    {
        Tweener.Play(false);
    }
    #endregion

    #region UITweener
    void OnTweenFinish(UITweener t)
    {
        if (t.direction == AnimationOrTween.Direction.Reverse)
        {
            _gameObject.SetActive(false);
        }
    }
    #endregion
}
