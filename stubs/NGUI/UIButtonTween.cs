// Stand-in for NGUI's UIButtonTween (outside library, absent here): plays the target's tweens when its trigger message arrives.
using UnityEngine;
using AnimationOrTween;

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren;

	UITweener[] mTweens;
	Direction mLastDir;

	void OnClick() { OnTrigger(Trigger.OnClick, true); }
	void OnHover(bool isOver) { OnTrigger(isOver ? Trigger.OnHoverTrue : Trigger.OnHoverFalse, isOver); }
	void OnPress(bool isPressed) { OnTrigger(isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse, isPressed); }
	void OnActivate(bool isActive) { OnTrigger(isActive ? Trigger.OnActivateTrue : Trigger.OnActivateFalse, isActive); }

	void OnTrigger(Trigger t, bool state)
	{
		if (!enabled) return;
		bool both = (trigger == Trigger.OnHover && (t == Trigger.OnHoverTrue || t == Trigger.OnHoverFalse))
			|| (trigger == Trigger.OnPress && (t == Trigger.OnPressTrue || t == Trigger.OnPressFalse))
			|| (trigger == Trigger.OnActivate && (t == Trigger.OnActivateTrue || t == Trigger.OnActivateFalse));
		if (both) Play(state);
		else if (trigger == t) Play(true);
	}

	void Update()
	{
		if (mTweens == null || disableWhenFinished == DisableCondition.DoNotDisable) return;
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup == tweenGroup && tw.enabled) return;
		}
		if ((int)mLastDir == (int)disableWhenFinished)
		{
			(tweenTarget != null ? tweenTarget : gameObject).SetActive(false);
		}
		mTweens = null;
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeSelf)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}
		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		Direction dir = forward ? playDirection : (Direction)(-(int)playDirection);
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (dir == Direction.Toggle) tw.Toggle();
			else tw.Play(dir == Direction.Forward);
			if (resetOnPlay) tw.Reset();
			mLastDir = tw.direction;
		}
	}
}
