using System;
using System.Collections.Generic;

/// <summary>
/// Extension methods for lists
/// </summary>
public static class ListExtension
{
    /// <summary>
    /// Runs the action for each item of the list
    /// </summary>
    public static void ForEach<T>(this List<T> list, Action<T> action)
    {
        // Changing the list inside action makes the enumerator throw InvalidOperationException.
        foreach (T item in list)
        {
            action.Invoke(item);
        }
    }
}
