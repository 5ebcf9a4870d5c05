// Stand-in for Google Play Games, not the service itself: a local sign-in that always succeeds,
// and the best score per leaderboard and progress per achievement kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		public Dictionary<string, long> scores = new Dictionary<string, long>();
		public Dictionary<string, double> achievements = new Dictionary<string, double>();

		public bool authenticated { get; private set; }
		public ILocalUser localUser { get { return this; } }

		public static PlayGamesPlatform Activate()
		{
			var platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated && (!scores.ContainsKey(board) || scores[board] < score))
				scores[board] = score;
			callback(authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (authenticated)
				achievements[achievementID] = progress;
			callback(authenticated);
		}

		/// <summary>
		/// Prints the kept scores to the console, where the real plug-in opens its own leaderboard
		/// screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Console.WriteLine("leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
}
