// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local platform that keeps reported
// scores per leaderboard and hands them back to LoadScores; showing a board prints.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unity's IScore also carries userID, date, rank, formattedValue and a ReportScore method;
	/// this stub keeps only the board id and the value.
	/// </summary>
	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public override string ToString() => leaderboardID + ": " + value;
		}

		class Leaderboard : ILeaderboard
		{
			public string id { get; set; } = "";
			public IScore[] scores { get; private set; } = new IScore[0];
			public void LoadScores(Action<bool> callback)
			{
				scores = s_Scores.Where(s => s.leaderboardID == id).ToArray();
				callback?.Invoke(true);
			}
		}

		static readonly List<IScore> s_Scores = new List<IScore>();
		static Social() { EngineLoop.OnReset(s_Scores.Clear); }

		public static ILeaderboard CreateLeaderboard() => new Leaderboard();
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			s_Scores.Add(new Score { leaderboardID = board, value = score });
			Debug.Log("Social: score " + score + " on '" + board + "'");
			callback?.Invoke(true);
		}
		public static void ShowLeaderboardUI() => Debug.Log("Social: show leaderboards");
	}
}
