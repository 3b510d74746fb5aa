// Stands in for the Unity engine: UnityEngine.Social and UnityEngine.SocialPlatforms. The default platform
// answers as when nobody is signed in.
using System;

namespace UnityEngine.SocialPlatforms {
	public enum TimeScope {
		Today,
		Week,
		AllTime
	}

	public interface IAchievement {
		string id { get; set; }
		double percentCompleted { get; set; }
		void ReportProgress(Action<bool> callback);
	}

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		IAchievement CreateAchievement();
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>No sign-in: the user stays unauthenticated and every report fails.</summary>
	public class Local : ISocialPlatform, ILocalUser {
		sealed class Achievement : IAchievement {
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public void ReportProgress(Action<bool> callback) {
				Social.ReportProgress(id, percentCompleted, callback);
			}
		}

		public ILocalUser localUser {
			get { return this; }
		}

		public bool authenticated {
			get { return false; }
		}

		/// <summary>
		/// Always answers false and leaves authenticated false, unlike Unity's Local platform,
		/// which signs in a local user and answers true.
		/// </summary>
		public void Authenticate(Action<bool> callback) {
			if (callback != null) {
				callback(false);
			}
		}

		public IAchievement CreateAchievement() {
			return new Achievement();
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (callback != null) {
				callback(false);
			}
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (callback != null) {
				callback(false);
			}
		}

		public void ShowAchievementsUI() {
		}

		public void ShowLeaderboardUI() {
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	public class GameCenterPlatform : Local {
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) {
		}
	}
}

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	public static class Social {
		static ISocialPlatform active;

		public static ISocialPlatform Active {
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}
