// Stand-in for NGUI's UIButtonTween (outside library, absent here): plays the target's tweens when it is clicked.
using UnityEngine;
using AnimationOrTween;

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;

	void OnClick()
	{
		if (enabled) Play(true);
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeSelf)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}
		foreach (UITweener tw in go.GetComponents<UITweener>())
		{
			tw.Play(forward);
		}
	}
}
