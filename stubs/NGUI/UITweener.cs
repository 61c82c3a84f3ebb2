// Stand-in for NGUI's UITweener (outside library, absent here): base of the Tween* components; runs a 0..1 factor over frames and reports the end.
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public delegate void OnFinished(UITweener tween);

	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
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
		if (mDir > 0 ? mFactor >= 1f : mFactor <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			int plays = mPlays;
			if (onFinished != null) onFinished(this);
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
		OnUpdate(Mathf.Clamp01(factor), isFinished);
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
