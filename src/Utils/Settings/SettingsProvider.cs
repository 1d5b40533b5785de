using System;

namespace Telrovik.Utils.Settings
{
    /// <summary>
    /// Stellt eine gemeinsame Instanz der Einstellungen bereit.
    /// </summary>
    [Serializable]
    public abstract class SettingsProvider<T> where T : SettingsProvider<T>, new()
    {
        public static T Default { get; } = new T();
    }
}
