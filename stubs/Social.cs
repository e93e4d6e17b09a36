// Stand-in for the sign-in and leaderboard services: Apple's Game Center (Social) and Google Play
// Games. No service is reached: sign-in succeeds, each board keeps its best score, and the leaderboard
// UI prints the boards.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public class Local : ILocalUser {
		readonly string service;
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public Local(string service) {
			this.service = service;
		}

		public bool authenticated { get; private set; }

		public ILocalUser localUser {
			get { return this; }
		}

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Console.WriteLine("[" + service + "] signed in");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			long old;
			if (!best.TryGetValue(board, out old) || score > old) {
				best[board] = score;
			}
			Console.WriteLine("[" + service + "] score " + score + " on " + board);
			callback(true);
		}

		public void ShowLeaderboardUI() {
			Console.WriteLine("[" + service + "] leaderboards:" + (best.Count == 0 ? " none" : string.Empty));
			foreach (KeyValuePair<string, long> board in best) {
				Console.WriteLine("[" + service + "]   " + board.Key + ": " + board.Value);
			}
		}
	}
}

namespace UnityEngine {
	public static class Social {
		static readonly Local gameCenter = new Local("game center");

		public static ILocalUser localUser {
			get { return gameCenter; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			gameCenter.ReportScore(score, board, callback);
		}

		public static void ShowLeaderboardUI() {
			gameCenter.ShowLeaderboardUI();
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() {
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames {
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : Local {
		public static bool DebugLogEnabled;

		PlayGamesPlatform() : base("play games") {
		}

		public static PlayGamesPlatform Instance { get; private set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			Instance = new PlayGamesPlatform();
		}

		/// <summary>
		/// Empty here: the real Activate makes Play Games the active Social platform, while this
		/// stub's Social keeps reporting to game center.
		/// </summary>
		public static void Activate() {
		}

		public void Authenticate(Action<bool> callback, bool silent) {
			Authenticate(callback);
		}
	}
}
