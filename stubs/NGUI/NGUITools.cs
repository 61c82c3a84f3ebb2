// Stand-in for NGUI's NGUITools (outside library, absent here): the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSource;

	// Plays the clip once on a kept audio source and returns it; null when there is no clip.
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.PlayOneShot(clip, 1f);
		return mSource;
	}

	// Both ends inclusive.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
