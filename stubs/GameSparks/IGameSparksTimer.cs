// Stands in for the GameSparks SDK timer interface (GameSparks.Platforms) that src/GameSparks/Platforms names.
namespace GameSparks.Platforms
{
	public interface IGameSparksTimer {}
}
