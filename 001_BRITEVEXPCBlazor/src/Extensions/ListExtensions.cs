/*
 * Replaces the first element equal to oldValue in place and returns its index, or -1 when it is
 * absent or the list is null.
 */
using System.Collections.Generic;

namespace BRITEVEX.PC.Blazor.Extensions;

public static class ListExtensions
{
    public static int Replace<T>(this IList<T> source, T oldValue, T newValue)
    {
        if (source == null)
        {
            return -1;
        }

        var index = source.IndexOf(oldValue);
        if (index != -1)
        {
            source[index] = newValue;
        }

        return index;
    }
}
