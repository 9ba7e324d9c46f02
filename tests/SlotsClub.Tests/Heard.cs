using System;
using System.Collections.Generic;
using BRIRENEX.Common.Messaging;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The payloads of one type published on the game's message bus while it is in use. Made before the game starts,
    /// it hears each payload before the game's own handlers do.
    /// </summary>
    internal sealed class Heard<T> : IDisposable
    {
        private readonly Action<T> _handler;

        public Heard()
        {
            _handler = Items.Add;
            Messenger.Default.Subscribe(_handler);
        }

        public List<T> Items { get; } = new List<T>();

        public void Dispose()
        {
            Messenger.Default.Unsubscribe(_handler);
        }
    }
}
