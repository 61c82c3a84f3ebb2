// Button sets of UIAlert. The first button (index 0) is always the affirmative one.
public enum UIABtns
{
	YesNo,
	Three
}
