using System;

namespace Telrovik.Utils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// Gibt an, ob <paramref name="type"/> <typeparamref name="T"/> implementiert oder davon erbt.
        /// </summary>
        public static bool Implements<T>(Type type)
            => typeof(T).IsAssignableFrom(type);
    }
}
