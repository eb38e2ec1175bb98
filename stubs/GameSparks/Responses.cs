// Stands in for the GameSparks SDK responses (GameSparks.Api.Responses).
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AuthenticationResponse : GSTypedResponse {}

	public class LogEventResponse : GSTypedResponse {}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public class _LeaderboardData
		{
			public long Rank { get; internal set; }
			public string UserName { get; internal set; }
			/// <summary>"SCORE" holds a boxed double.</summary>
			public Dictionary<string, object> JSONData { get; internal set; }
		}

		public List<_LeaderboardData> Data { get; internal set; } = new List<_LeaderboardData>();
	}

	public class AroundMeLeaderboardResponse : LeaderboardDataResponse {}

	public class GetLeaderboardEntriesResponse : GSTypedResponse {}

	public class BuyVirtualGoodResponse : GSTypedResponse {}

	public class AccountDetailsResponse : GSTypedResponse
	{
		/// <summary>Good short code to the count the player holds.</summary>
		public GSData VirtualGoods { get; internal set; }
	}
}
