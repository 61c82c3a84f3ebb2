// Stand-in for NGUI's UITweener (outside library, absent here): base of the Tween* components; runs a 0..1 factor over frames and reports the end.
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float mFactor;
	int mDir = 1;
	bool mStarted;
	float mStartTime;
	int mPlays;

	public Direction direction { get { return mDir < 0 ? Direction.Reverse : Direction.Forward; } }

	protected void Update()
	{
		float dt = ignoreTimeScale ? RealDelta() : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += mDir * (duration > 0f ? 1f / duration : 1000f) * dt;
		if (style == Style.Loop)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -1; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = 1; }
		}

		if (style == Style.Once && (mDir > 0 ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			int plays = mPlays;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			// Stops unless a finish handler played it again.
			if (plays == mPlays) enabled = false;
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v = v - Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI);
		OnUpdate(v, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Plays towards the end (forward) or back towards the start, from where it is; the delay counts again.
	public void Play(bool forward)
	{
		mDir = forward ? 1 : -1;
		mStarted = false;
		++mPlays;
		enabled = true;
	}

	// Back to the start of the current direction.
	public void Reset()
	{
		mStarted = false;
		mFactor = mDir < 0 ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		Play(mFactor <= 0f);
	}

	static int sFrame = -1;
	static float sLast, sDelta;

	// Real (unscaled) time between this frame and the last; 0 after a gap in calls.
	internal static float RealDelta()
	{
		if (Time.frameCount != sFrame)
		{
			float now = Time.realtimeSinceStartup;
			sDelta = Time.frameCount == sFrame + 1 ? Mathf.Max(0f, now - sLast) : 0f;
			sLast = now;
			sFrame = Time.frameCount;
		}
		return sDelta;
	}
}
