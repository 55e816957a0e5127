/*
 * Reads a State history list, returning index 0 as current and index 1 as last, or null when there
 * are too few entries.
 */
using System.Collections.Generic;

public class StateController
{
    private List<State> history = new List<State>(5);

    public State currentState()
    {
        if (history.Count > 0)
        {
            return history[0];
        }
        return null;
    }

    public State getLastState()
    {
        if (history.Count > 1)
        {
            return history[1];
        }
        return null;
    }
}
