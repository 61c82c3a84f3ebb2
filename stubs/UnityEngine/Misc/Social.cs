// Stand-in for Unity's Social API (engine absent here): a plain local user, its friends and an empty leaderboard, answered at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static Social() { Engine.Resetting += () => localUserStandIn = new LocalUser(); }

		// Stand-in only: the host may set its id, name, image, friends and whether it is signed in.
		public static LocalUser localUserStandIn { get; private set; } = new LocalUser();
		public static ILocalUser localUser { get { return localUserStandIn; } }

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		// Answers with the local user and friends whose ids were asked for.
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			List<IUserProfile> found = new List<IUserProfile>();
			List<IUserProfile> known = new List<IUserProfile>(localUserStandIn.friendList);
			known.Add(localUserStandIn);
			foreach (IUserProfile p in known) if (Array.IndexOf(userIDs, p.id) >= 0) found.Add(p);
			if (callback != null) callback(found.ToArray());
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void LoadFriends(Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
	}

	public class UserProfile : IUserProfile
	{
		public string userName { get; set; } = "Player";
		public string id { get; set; } = "0";
		public Texture2D image { get; set; }
	}

	public class LocalUser : UserProfile, ILocalUser
	{
		public bool authenticated { get; set; }
		public readonly List<IUserProfile> friendList = new List<IUserProfile>();
		public IUserProfile[] friends { get { return friendList.ToArray(); } }

		public void LoadFriends(Action<bool> callback) { if (callback != null) callback(authenticated); }
	}

	public class Score : IScore
	{
		public string userID { get; set; }
		public long value { get; set; }
		public int rank { get; set; } = -1;
	}

	// Nothing is posted through Social here, so no scores are ever loaded.
	public class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public TimeScope timeScope { get; set; }
		public IScore localUserScore { get; } = new Score { userID = Social.localUser.id };
		public IScore[] scores { get; } = new IScore[0];
	}
}
