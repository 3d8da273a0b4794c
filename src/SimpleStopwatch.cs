/*
 * Named timers held in one static dictionary keyed by string id. Each Start needs exactly one
 * matching Stop with the same id.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public static class SimpleStopwatch
{

    private static readonly Dictionary<string, DateTime> Dictionary = new Dictionary<string, DateTime>();

    public static void Start(string id)
    {
        if (Dictionary.ContainsKey(id))
        {
            // Starting an id that is still running throws instead of restarting it.
            throw new Exception("StopWatch with id '" + id + "' already exists");
        }
        Dictionary.Add(id, DateTime.Now);
    }

    public static TimeSpan Stop(string id)
    {
        if (Dictionary.ContainsKey(id) == false)
        {
            throw new Exception("StopWatch with id '" + id + "' not found");
        }
        var timeSpan = DateTime.Now.Subtract(Dictionary[id]);
        // Stop removes the entry, so the same id can be started again afterwards.
        Dictionary.Remove(id);
        return timeSpan;
    }
}
