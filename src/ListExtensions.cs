using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// Adds the item only when the list does not hold it yet.
    /// </summary>
    public static void AddUnique<T>(this List<T> list, T item)
    {
        if (!list.Contains(item))
        {
            list.Add(item);
        }
    }
}
