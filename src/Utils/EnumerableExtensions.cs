using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Beide Folgen ohne Duplikate; jede darf null sein.
        /// </summary>
        public static IEnumerable<T> With<T>(this IEnumerable<T> first, IEnumerable<T> second)
            => (first ?? Enumerable.Empty<T>()).Union(second ?? Enumerable.Empty<T>());
    }
}
