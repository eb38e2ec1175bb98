// Stands in for the GameSparks SDK requests (GameSparks.Api.Requests), answered by the in-memory GSServer.
using System;
using System.Collections.Generic;
using System.Text.Json;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine.Purchasing;

namespace GameSparks.Api.Requests
{
	/// <summary>Signs in the player of that display name, making them on first use.</summary>
	public class DeviceAuthenticationRequest : GSTypedRequest<AuthenticationResponse>
	{
		string displayName;

		protected override bool needsPlayer { get { return false; } }

		public DeviceAuthenticationRequest SetDisplayName(string displayName)
		{
			this.displayName = displayName;
			return this;
		}

		internal override string Answer(AuthenticationResponse response)
		{
			// GameSparks identifies a device-authenticated player by the device id and treats the
			// display name as optional, but this stub picks the player by display name alone and
			// fails without one.
			if (string.IsNullOrEmpty(displayName)) {
				return "no display name";
			}
			GSServer.Player player = GSServer.FindPlayer(displayName);
			bool dailyBonus = player.lastSignIn != GSServer.today.Date;
			player.lastSignIn = GSServer.today.Date;
			GSServer.player = player;
			response.ScriptData = new GSData(new Dictionary<string, object> { { "dailyBonus", dailyBonus } });
			return null;
		}
	}

	/// <summary>SUBMIT_SCORE with attribute SCORE keeps the player's best on SCORES.</summary>
	public class LogEventRequest : GSTypedRequest<LogEventResponse>
	{
		string eventKey;
		Dictionary<string, long> attributes = new Dictionary<string, long>();

		public LogEventRequest SetEventKey(string eventKey)
		{
			this.eventKey = eventKey;
			return this;
		}

		public LogEventRequest SetEventAttribute(string name, long value)
		{
			attributes[name] = value;
			return this;
		}

		internal override string Answer(LogEventResponse response)
		{
			long score;
			if (eventKey != "SUBMIT_SCORE") {
				return "unknown event key " + eventKey;
			}
			if (!attributes.TryGetValue("SCORE", out score)) {
				return "SCORE attribute missing";
			}
			GSServer.SubmitScore(GSServer.player, score);
			return null;
		}
	}

	/// <summary>The top entry-count entries.</summary>
	public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataResponse>
	{
		string shortCode;
		long entryCount;

		public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
		{
			this.shortCode = shortCode;
			return this;
		}

		public LeaderboardDataRequest SetEntryCount(long entryCount)
		{
			this.entryCount = entryCount;
			return this;
		}

		internal override string Answer(LeaderboardDataResponse response)
		{
			if (shortCode != GSServer.kLeaderboard) {
				return "unknown leaderboard " + shortCode;
			}
			List<GSServer.Player> ranking = GSServer.Ranking();
			for (int i = 0; i < ranking.Count && i < entryCount; i++) {
				response.Data.Add(Entry(ranking, i));
			}
			return null;
		}

		internal static LeaderboardDataResponse._LeaderboardData Entry(List<GSServer.Player> ranking, int index)
		{
			return new LeaderboardDataResponse._LeaderboardData {
				Rank = index + 1,
				UserName = ranking[index].name,
				JSONData = new Dictionary<string, object> { { "SCORE", ranking[index].score.Value } }
			};
		}
	}

	/// <summary>Up to entry-count entries above the player, the player and up to entry-count below.</summary>
	public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardResponse>
	{
		string shortCode;
		long entryCount;

		public AroundMeLeaderboardRequest SetLeaderboardShortCode(string shortCode)
		{
			this.shortCode = shortCode;
			return this;
		}

		public AroundMeLeaderboardRequest SetEntryCount(long entryCount)
		{
			this.entryCount = entryCount;
			return this;
		}

		internal override string Answer(AroundMeLeaderboardResponse response)
		{
			if (shortCode != GSServer.kLeaderboard) {
				return "unknown leaderboard " + shortCode;
			}
			List<GSServer.Player> ranking = GSServer.Ranking();
			int index = ranking.IndexOf(GSServer.player);
			if (index >= 0) {
				long first = Math.Max(0, index - entryCount);
				long last = Math.Min(ranking.Count - 1, index + entryCount);
				for (long i = first; i <= last; i++) {
					response.Data.Add(LeaderboardDataRequest.Entry(ranking, (int)i));
				}
			}
			return null;
		}
	}

	/// <summary>BaseData holds, per leaderboard, the player's "rank" and "SCORE"; nothing when unranked.</summary>
	public class GetLeaderboardEntriesRequest : GSTypedRequest<GetLeaderboardEntriesResponse>
	{
		List<string> leaderboards;

		public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards)
		{
			this.leaderboards = leaderboards;
			return this;
		}

		internal override string Answer(GetLeaderboardEntriesResponse response)
		{
			if (leaderboards == null) {
				return "no leaderboards";
			}
			List<GSServer.Player> ranking = GSServer.Ranking();
			int index = ranking.IndexOf(GSServer.player);
			foreach (string shortCode in leaderboards) {
				if (shortCode != GSServer.kLeaderboard) {
					return "unknown leaderboard " + shortCode;
				}
				if (index >= 0) {
					response.BaseData.Set(shortCode, new GSData(new Dictionary<string, object> {
						{ "rank", (long)(index + 1) },
						{ "SCORE", ranking[index].score.Value }
					}));
				}
			}
			return null;
		}
	}

	/// <summary>Gives the player the good named by the receipt's product id, once per transaction the billing issued.</summary>
	public class GooglePlayBuyGoodsRequest : GSTypedRequest<BuyVirtualGoodResponse>
	{
		string signedData;

		public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
		{
			this.signedData = signedData;
			return this;
		}

		internal override string Answer(BuyVirtualGoodResponse response)
		{
			string transactionId;
			string productId;
			try {
				using (JsonDocument receipt = JsonDocument.Parse(signedData)) {
					transactionId = receipt.RootElement.GetProperty("TransactionID").GetString();
					productId = receipt.RootElement.GetProperty("ProductId").GetString();
				}
			}
			catch (Exception) {
				return "invalid signed data";
			}
			// GameSparks checks the signed data against a Google Play signature, but this stub
			// takes no signature. It accepts a receipt only when the StandardPurchasingModule here
			// reports that receipt as issued.
			if (!StandardPurchasingModule.Issued(transactionId, productId)) {
				return "unknown transaction " + transactionId;
			}
			if (!GSServer.RedeemTransaction(transactionId)) {
				return "transaction already redeemed " + transactionId;
			}
			int count;
			GSServer.player.goods.TryGetValue(productId, out count);
			GSServer.player.goods[productId] = count + 1;
			return null;
		}
	}

	/// <summary>VirtualGoods: each good the player holds, with its count.</summary>
	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsResponse>
	{
		internal override string Answer(AccountDetailsResponse response)
		{
			GSData goods = new GSData();
			foreach (KeyValuePair<string, int> good in GSServer.player.goods) {
				goods.Set(good.Key, good.Value);
			}
			response.VirtualGoods = goods;
			return null;
		}
	}
}
