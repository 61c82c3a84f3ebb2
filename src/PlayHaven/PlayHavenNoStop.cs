/*
 * Copies the inspector placements into a static whitelist, skipping null, empty and duplicate
 * entries; each Awake replaces the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PlayHaven
{
	public class PlayHavenNoStop : MonoBehaviour
	{
		public string[] noStopPlacements;

		public static List<string> NoStopPlacements;

		void Awake()
		{
			NoStopPlacements = new List<string>();
			for (int i = 0; i < noStopPlacements.Length; i++) 
			{
				string e = noStopPlacements[i];
				if(!string.IsNullOrEmpty(e) && !NoStopPlacements.Contains(e)) NoStopPlacements.Add(e);
			}
		}
	}
}
