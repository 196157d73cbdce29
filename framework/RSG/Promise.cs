// Stand-in for the RSG.Promise library (a promise for .NET), which the package registry does not
// serve. Only what the program calls: a promise made from a resolver function, and Then. It
// lives in framework because framework's PollingScannerRegisterAccessor hands one out.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise<T>
    {
        private readonly object _lock = new object();
        private readonly List<Action<T>> _resolved = new List<Action<T>>();
        private bool _isResolved;
        private bool _isRejected;
        private T _value;

        /// <summary>Runs resolver at once with the functions that resolve or reject the promise.</summary>
        public Promise(Action<Action<T>, Action<Exception>> resolver)
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception)
            {
                Reject(null);
            }
        }

        /// <summary>Runs onResolved with the value once the promise is resolved (at once when it already is).</summary>
        public Promise<T> Then(Action<T> onResolved)
        {
            lock (_lock)
            {
                if (!_isResolved)
                {
                    _resolved.Add(onResolved);
                    return this;
                }
            }
            onResolved(_value);
            return this;
        }

        private void Resolve(T value)
        {
            Action<T>[] handlers;
            lock (_lock)
            {
                if (_isResolved || _isRejected)
                {
                    return;
                }
                _value = value;
                _isResolved = true;
                handlers = _resolved.ToArray();
                _resolved.Clear();
            }
            foreach (Action<T> handler in handlers)
            {
                handler(value);
            }
        }

        private void Reject(Exception exception)
        {
            lock (_lock)
            {
                _isRejected = !_isResolved;
                _resolved.Clear();
            }
        }
    }
}
