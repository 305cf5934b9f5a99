// A stand-in for the sign-in/leaderboard service (outside library GooglePlayGames, GooglePlayGames.BasicApi): signs in, keeps reported scores, prints a board when asked.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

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
	public class PlayGamesLocalUser : ILocalUser {
		bool signedIn;

		public bool authenticated {
			get { return signedIn; }
		}

		/// <summary>
		/// Sign-in succeeds at once in this stub, with no sign-in flow, where the real service can
		/// fail or be cancelled.
		/// </summary>
		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Debug.Log("Play Games: signed in");
			callback(true);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform {
		static PlayGamesPlatform instance;
		PlayGamesLocalUser user = new PlayGamesLocalUser();
		Dictionary<string, long> best = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		// Each game start begins a fresh session with the service.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser {
			get { return user; }
		}

		// The board keeps the player's best score.
		public void ReportScore(long score, string board, Action<bool> callback) {
			if (user.authenticated) {
				long old;
				if (!best.TryGetValue(board, out old) || score > old)
					best[board] = score;
			}
			if (callback != null)
				callback(user.authenticated);
		}

		/// <summary>
		/// This stub only logs the board, where the real service opens its leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string board) {
			long score;
			if (!user.authenticated)
				Debug.Log("Leaderboard " + board + ": not signed in");
			else if (best.TryGetValue(board, out score))
				Debug.Log("Leaderboard " + board + ": 1. Player " + score);
			else
				Debug.Log("Leaderboard " + board + ": no scores yet");
		}
	}
}
