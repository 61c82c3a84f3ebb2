// Stand-in for NGUI's UIEventListener (outside library, absent here): turns OnClick/OnPress/... messages into delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public BoolDelegate onHover;
	public BoolDelegate onSelect;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
