/*
 * Forwards PlayHaven reward messages on this object to PlayHavenInit.OnPlayHavenReward.
 */
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenOnRewardGiven : MonoBehaviour
	{
		void OnPlayHavenRewardGiven(Reward reward) 
		{
			PlayHavenInit.OnPlayHavenReward(reward);
		}
	}
}
