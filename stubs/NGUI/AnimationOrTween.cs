// Stand-in for NGUI's AnimationOrTween enums (outside library, absent here): play direction, trigger and enable/disable conditions.
namespace AnimationOrTween
{
	public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse }
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}
