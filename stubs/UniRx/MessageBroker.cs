// Stand-in for UniRx.MessageBroker: in-memory publish/subscribe keyed by the message type.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class MessageBroker : IDisposable
    {
        public static readonly MessageBroker Default = new MessageBroker();

        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();
        bool isDisposed;

        /// <summary>Sends the message to every current receiver of type T.</summary>
        public void Publish<T>(T message)
        {
            if (isDisposed) throw new ObjectDisposedException(nameof(MessageBroker));
            if (subjects.TryGetValue(typeof(T), out var s)) ((Subject<T>)s).OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            if (isDisposed) throw new ObjectDisposedException(nameof(MessageBroker));
            if (!subjects.TryGetValue(typeof(T), out var s)) subjects[typeof(T)] = s = new Subject<T>();
            return ((IObservable<T>)s).AsObservable();
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            subjects.Clear();
        }
    }
}
