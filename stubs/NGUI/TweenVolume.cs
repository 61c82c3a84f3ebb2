// Stand-in for NGUI's TweenVolume (outside library, absent here): tweens the volume of its AudioSource.
using UnityEngine;

public class TweenVolume : UITweener
{
	public float from;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null) source.volume = from * (1f - factor) + to * factor;
	}
}
