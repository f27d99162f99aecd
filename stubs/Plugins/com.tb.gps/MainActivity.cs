// Stand-in for the Play Games Java plugin (com.tb.gps.MainActivity) that GPSAndroid reaches
// through AndroidJavaClass. The player is signed out until _signIn signs in the machine's user;
// leaderboards keep each player's best score and answer with rows computed from them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.tb.gps
{
	public static class MainActivity
	{
		static string callbackObject;
		static string player;
		static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
		static string[] leaderboardData = new string[0];
		static string[] playerData = new string[0];

		static void Send(string method, string arg = "")
		{
			GameObject target = GameObject.Find(callbackObject);
			if (target) target.SendMessage(method, arg);
		}

		public static void _setCallbackGameObjectName(string name) { callbackObject = name; }
		public static bool _isSignedIn() { return player != null; }
		public static bool _isConnected() { return player != null && Application.internetReachability != NetworkReachability.NotReachable; }
		public static string _getPlayerName() { return player; }

		public static void _signIn()
		{
			player = Environment.UserName;
			Debug.Log("[Play Games stand-in] signed in as " + player);
			Send("GPSSignedIn");
		}

		public static void _signOut()
		{
			player = null;
			Send("GPSSignedOut");
		}

		public static void _reportScore(string board, long score)
		{
			if (player == null) return;
			Dictionary<string, long> scores = Board(board);
			long best;
			if (!scores.TryGetValue(player, out best) || score > best) scores[player] = score;
		}

		public static void _getData(string board, int count, bool top)
		{
			List<KeyValuePair<string, long>> rows = Board(board).OrderByDescending(r => r.Value).ToList();
			int index = rows.FindIndex(r => r.Key == player);
			int start = top ? 0 : Math.Max(0, Math.Min(index - count / 2, rows.Count - count));
			leaderboardData = rows.Skip(start).Take(count)
				.SelectMany((r, i) => new[] { r.Key, r.Value.ToString(), (start + i + 1).ToString() }).ToArray();
			playerData = index < 0 ? new[] { player, board, "0", "0" } : new[] { player, board, rows[index].Value.ToString(), (index + 1).ToString() };
			Send("LoadingLeaderboardDataFinished");
		}

		public static string[] _getLeaderboardDataUnity() { return leaderboardData; }
		public static string[] _getPlayerData() { return playerData; }

		public static void _showLeaderboards()
		{
			Debug.Log("[Play Games stand-in] showing the leaderboards");
			foreach (var board in boards)
				Debug.Log("[Play Games stand-in] leaderboard " + board.Key + ": " + string.Join(", ", board.Value.OrderByDescending(r => r.Value).Select(r => r.Key + " " + r.Value)));
		}

		public static void _showAchievs() { Debug.Log("[Play Games stand-in] achievements"); }
		public static void _reportAchiev(string id) { Debug.Log("[Play Games stand-in] achievement " + id); }
		public static void _hidePlusOne() { }

		static Dictionary<string, long> Board(string board)
		{
			Dictionary<string, long> scores;
			if (!boards.TryGetValue(board, out scores)) boards[board] = scores = new Dictionary<string, long>();
			return scores;
		}
	}
}
