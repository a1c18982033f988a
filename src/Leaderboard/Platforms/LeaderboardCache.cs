/*
 * Holds one leaderboard object and its freshness; NeedUpdate is true unless it is marked current
 * and was loaded within the last minute.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Leaderboard.Platforms
{
	public class LeaderboardCache
	{
		public ILeaderboard Leaderboard;
		public bool IsUpToDate = false;
		public DateTime LastUpdateTime;

		public bool NeedUpdate()
		{
			return !IsUpToDate || (DateTime.UtcNow - LastUpdateTime).TotalMinutes > 1;
		}
	}
}
