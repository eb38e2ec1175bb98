// Stands in for the Google Play Games and Google Play services types that the interface fragments in src/ name (declarations only).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation {}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus {}

	public interface IEvent {}

	public class Achievement {}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status {}

	public class PendingResult<R> {}

	public class GoogleApiClient {}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats {}

	public class Stats_LoadPlayerStatsResultObject {}
}
