// Stand-in for the AdMob plug-in's AdMobManager (outside library, absent here): a banner with no content; create/show/hide/destroy recorded.
using System.Collections.Generic;
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	static AdMobManager current;
	public static readonly List<string> Log = new List<string>();   // stand-in only: "create", "show", "hide", "destroy"
	public static bool BannerShown { get; private set; }            // stand-in only

	static AdMobManager()
	{
		Engine.Resetting += () => { current = null; BannerShown = false; Log.Clear(); };
	}

	public static AdMobManager instance
	{
		get
		{
			if (!current)
			{
				var go = new GameObject("AdMobManager");
				DontDestroyOnLoad(go);
				go.AddComponent<AdMobManager>();
			}
			return current;
		}
	}

	void Awake()
	{
		current = this;
		Log.Add("create");
	}

	public void show() { BannerShown = true; Log.Add("show"); }

	public void hide() { BannerShown = false; Log.Add("hide"); }

	void OnDestroy()
	{
		if (current != this) return;
		BannerShown = false;
		Log.Add("destroy");
	}
}
