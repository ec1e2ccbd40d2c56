using System;
using System.Collections.Generic;

namespace Foundation.Common
{
    public static class ValueEventHandlerExtensions
    {
        /// <summary>
        /// Calls each subscriber in turn, so one that throws does not keep the event from the others;
        /// what they threw is thrown together as an AggregateException when all have run.
        /// </summary>
        public static void SafeEmit<T>(this ValueEventHandler<T> handler, object sender, T value)
        {
            ValueEventArgs<T> args = new(value);
            List<Exception> errors = null;
            foreach (ValueEventHandler<T> subscriber in handler.GetInvocationList())
            {
                try
                {
                    subscriber(sender, args);
                }
                catch (Exception error)
                {
                    (errors ??= new List<Exception>()).Add(error);
                }
            }

            if (errors is not null)
                throw new AggregateException(errors);
        }
    }
}
