using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Subscribes to the service's signals; a subscribed signal reaches the callback given to
    /// <see cref="TVServiceAPI.CreateSignalSubscriber"/>. Each returns <c>1</c> when the subscription changed, else <c>0</c>.
    /// </summary>
    public interface ISignalSubscriber
    {
        int Subscribe(Types.SignalType type, Object pUserData, Types.Profile profileid = Types.Profile.Main, UInt16 screenid = 0);

        int Subscribe(Types.SignalType type);

        int Unsubscribe(Types.SignalType type, Types.Profile profileid, UInt16 screenid);

        int Unsubscribe(Types.SignalType type);
    }
}
