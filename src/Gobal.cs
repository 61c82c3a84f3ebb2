/// <summary>
/// Settings that hold for the whole game; they are kept in xDataPrefs, so they outlive a restart.
/// </summary>
public static class Gobal
{
	/// <summary>
	/// Music volume from 0 to 1; the music playing now follows a change.
	/// </summary>
	public static float MusicVolume
	{
		get { return xDataPrefs.Get<float>("MusicVolume", 1f); }
		set
		{
			xDataPrefs.Set("MusicVolume", value);
			AudioController.RefreshMusicVolume();
		}
	}

	/// <summary>
	/// Volume of sound effects from 0 to 1.
	/// </summary>
	public static float SoundVolume
	{
		get { return xDataPrefs.Get<float>("SoundVolume", 1f); }
		set { xDataPrefs.Set("SoundVolume", value); }
	}

	/// <summary>
	/// True once the player owns double coins: every coin of a run counts twice.
	/// </summary>
	public static bool DoubleCoins
	{
		get { return xDataPrefs.Get<bool>("DoubleCoins"); }
		set { xDataPrefs.Set("DoubleCoins", value); }
	}
}
