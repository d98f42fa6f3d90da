/*
 * Stand-in for the ProUI library's StateManager: a table of state changes. Each entry names a
 * state, the state it changes to, and the flags that select it; the next state is the one of the
 * entry whose state and flags match, and with no such entry the state stays as it is.
 */
using System.Collections.Generic;
using System.Linq;

namespace ProUI.Utility
{
    public class StateManager<TState>
    {
        private readonly List<KeyValuePair<TState, KeyValuePair<object[], TState>>> stateList =
            new List<KeyValuePair<TState, KeyValuePair<object[], TState>>>();

        protected void AddStateList(TState from, TState to, params object[] flags)
        {
            stateList.Add(new KeyValuePair<TState, KeyValuePair<object[], TState>>(from, new KeyValuePair<object[], TState>(flags, to)));
        }

        protected TState GetNextState(TState current, params object[] flags)
        {
            foreach (var entry in stateList)
            {
                if (EqualityComparer<TState>.Default.Equals(entry.Key, current) && entry.Value.Key.SequenceEqual(flags))
                {
                    return entry.Value.Value;
                }
            }
            return current;
        }
    }
}
