using UnityEngine;

// The bank's purchase board: restores earlier purchases through the store (IAPUtils) and holds the
// coins that a purchase offered inside a PlayHaven ad gives.
public class InitIapBoard : MonoBehaviour
{
	public static InitIapBoard Singlton;

	public static int PlayHavenIAPCoins;

	public int playHavenIAPCoins;

	void Awake()
	{
		Singlton = this;
		PlayHavenIAPCoins = playHavenIAPCoins;
	}

	void OnDestroy()
	{
		if (Singlton == this) Singlton = null;
	}

	// A restored purchase stops the ads for good, as a purchase does.
	public void Restore()
	{
		IAPUtils.Restore(delegate(string productIdentifier)
		{
			Debug.Log(string.Format("Restored: {0}", productIdentifier));
			ADManager.Singleton.Stop();
		}, delegate(string error)
		{
			Debug.Log(string.Format("Restore: {0}", error));
			UIAlert.Show(error);
		});
	}
}
