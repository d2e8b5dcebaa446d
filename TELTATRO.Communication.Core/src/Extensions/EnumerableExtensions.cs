/*
 * Lets callers enumerate a possibly null sequence as an empty one.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.Communication.Core.Extensions;

public static class EnumerableExtensions
{
    public static IEnumerable<T> OrEmpty<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();
}
