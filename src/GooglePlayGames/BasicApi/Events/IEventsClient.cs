/*
 * Declares an events client that can fetch every event or one event by id from a data source into
 * a status-and-result callback, or increment an event by a number of steps.
 */
namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, Action<ResponseStatus,
            List<IEvent>> callback);

        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus,
            IEvent> callback);

        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
