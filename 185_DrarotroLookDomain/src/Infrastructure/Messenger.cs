using System;
using System.Collections.Generic;

namespace Drarotro.Look.Infrastructure
{
    /// <summary>
    /// Passes named messages between the view models: each callback registered for a message runs,
    /// in the order of registration, when a colleague notifies it.
    /// </summary>
    public class Messenger
    {
        private readonly Dictionary<string, List<Action>> _callbacks = new Dictionary<string, List<Action>>();

        public void Register(string message, Action callback)
        {
            List<Action> callbacks;
            if (!_callbacks.TryGetValue(message, out callbacks))
            {
                callbacks = new List<Action>();
                _callbacks.Add(message, callbacks);
            }
            callbacks.Add(callback);
        }

        public void NotifyColleagues(string message)
        {
            List<Action> callbacks;
            if (_callbacks.TryGetValue(message, out callbacks))
            {
                foreach (var callback in callbacks.ToArray())
                {
                    callback();
                }
            }
        }
    }
}
