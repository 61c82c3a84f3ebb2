// Stand-in for the u3d_gps_bridge Google Play Games client (outside library, absent here): signed out until connect(); scores, achievements and screens recorded in GPSStandIn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.tinylabproductions.u3d_gps_bridge
{
	public class Callbacks
	{
		public Action OnConnected, OnDisconnected, OnSignIn, OnSignInFailed;
		public Action<int> OnConnectionFailed;
		public Action<bool> OnSubmitScore, OnUnlockAchievement;
	}

	public class Client
	{
		public readonly Callbacks callbacks = new Callbacks();
		public bool connected { get; private set; }
		public bool supported { get { return GPSStandIn.Supported; } }
		public int serviceStatus { get { return GPSStandIn.Supported ? 0 : 1; } }   // 0 success, 1 service missing

		public void connect()
		{
			GPSStandIn.Log.Add("connect");
			ServiceLater.Run(() => {
				if (GPSStandIn.ConnectFails)
				{
					if (callbacks.OnConnectionFailed != null) callbacks.OnConnectionFailed(4);   // sign-in required
					return;
				}
				connected = true;
				if (callbacks.OnConnected != null) callbacks.OnConnected();
			});
		}

		public void submitScore(string leaderboardId, long score)
		{
			GPSStandIn.Log.Add("submitScore " + leaderboardId + " " + score);
			if (connected) GPSStandIn.Scores[leaderboardId] = Math.Max(score, GPSStandIn.Scores.TryGetValue(leaderboardId, out long best) ? best : long.MinValue);
			bool ok = connected;
			ServiceLater.Run(() => { if (callbacks.OnSubmitScore != null) callbacks.OnSubmitScore(ok); });
		}

		public void unlockAchievement(string achievementId)
		{
			GPSStandIn.Log.Add("unlockAchievement " + achievementId);
			if (connected) GPSStandIn.Achievements.Add(achievementId);
			bool ok = connected;
			ServiceLater.Run(() => { if (callbacks.OnUnlockAchievement != null) callbacks.OnUnlockAchievement(ok); });
		}

		public void showLeaderBoards() { GPSStandIn.Log.Add("showLeaderBoards"); }
		public void showLeaderboard(string leaderboardId) { GPSStandIn.Log.Add("showLeaderboard " + leaderboardId); }
		public void showAchievements() { GPSStandIn.Log.Add("showAchievements"); }
	}
}

// Stand-in-only host API for the Play Games stand-in: device support, a failing sign-in, and what the game reported or showed.
public static class GPSStandIn
{
	public static bool Supported = true, ConnectFails;
	public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();   // leaderboard -> best score
	public static readonly HashSet<string> Achievements = new HashSet<string>();
	public static readonly List<string> Log = new List<string>();   // every call, screens included

	static GPSStandIn()
	{
		UnityEngine.Engine.Resetting += () => { Supported = true; ConnectFails = false; Scores.Clear(); Achievements.Clear(); Log.Clear(); };
	}
}
