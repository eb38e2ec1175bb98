// Stands in for the GameSparks game server: players, the SCORES leaderboard and virtual goods, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSparks.Core
{
	/// <summary>
	/// The server's state. The signed-in player is whoever DeviceAuthenticationRequest signed in last.
	/// </summary>
	public static class GSServer
	{
		internal class Player
		{
			public string name;
			public double? score;
			public long scoreOrder;
			public DateTime? lastSignIn;
			public Dictionary<string, int> goods = new Dictionary<string, int>();
		}

		internal const string kLeaderboard = "SCORES";

		/// <summary>The server's date; a sign-in on a day other than the player's last one gives the daily bonus.</summary>
		public static DateTime today = DateTime.Today;

		internal static Player player;
		static Dictionary<string, Player> players = new Dictionary<string, Player>();
		static HashSet<string> redeemedTransactions = new HashSet<string>();
		static long scoreOrder;

		/// <summary>Forgets all players, scores and goods, signs out and goes back to the real date.</summary>
		public static void Reset()
		{
			players.Clear();
			redeemedTransactions.Clear();
			player = null;
			today = DateTime.Today;
		}

		/// <summary>Makes the player if needed and submits a score; the best one is kept.</summary>
		public static void AddScore(string userName, double score)
		{
			SubmitScore(FindPlayer(userName), score);
		}

		internal static Player FindPlayer(string userName)
		{
			Player found;
			if (!players.TryGetValue(userName, out found)) {
				found = new Player { name = userName };
				players[userName] = found;
			}
			return found;
		}

		internal static void SubmitScore(Player scorer, double score)
		{
			// Equal scores rank in the order they were reached.
			if (scorer.score == null || score > scorer.score) {
				scorer.score = score;
				scorer.scoreOrder = scoreOrder++;
			}
		}

		internal static List<Player> Ranking()
		{
			return players.Values.Where(p => p.score != null)
				.OrderByDescending(p => p.score.Value).ThenBy(p => p.scoreOrder).ToList();
		}

		internal static bool RedeemTransaction(string transactionId)
		{
			return redeemedTransactions.Add(transactionId);
		}
	}
}
