/*
 * Inspector data for one achievement: its key, its step targets in order, and one platform id per
 * step.
 */
using System;

[Serializable]
public class AchievementModel
{
	public AchievementEnum key;
	public int[] targets;

	public string[] ids = new string[] { "CgkI-", "CgkI-", "CgkI-" };
}
