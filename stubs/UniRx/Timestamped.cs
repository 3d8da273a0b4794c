// Stand-in for UniRx.Timestamped<T>: a value with the (virtual) time it was seen.
using System;

namespace UniRx
{
    [Serializable]
    public struct Timestamped<T>
    {
        public Timestamped(T value, DateTimeOffset timestamp)
        {
            Value = value;
            Timestamp = timestamp;
        }

        public T Value { get; }
        public DateTimeOffset Timestamp { get; }

        public override string ToString() => $"{Value}@{Timestamp}";
    }
}
