/*
 * Extends IGameSparksTimer with an Update method that is handed a tick count from outside.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
