using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.Communication.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// If the source is null: returns an empty array
        /// Otherwise: returns the source
        /// </summary>
        public static IEnumerable<T> OrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null ? Enumerable.Empty<T>() : source;
        }
    }
}
