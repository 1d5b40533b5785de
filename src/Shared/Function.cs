using System;

namespace Telrovik.Shared
{
    /// <summary>
    /// Eine Funktion (Rolle). Der Wert ist ihr Pfad in Bytes, die oberste Ebene im höchsten gesetzten Byte:
    /// 0x0C01 ist ein Kind von 0x0C.
    /// </summary>
    [Serializable]
    public struct Function : IEquatable<Function>
    {
        public Function(uint value)
        {
            Value = value;
        }

        public uint Value { get; }

        /// <summary>
        /// Gibt an, ob <paramref name="function"/> ein echter Vorfahre dieser Funktion ist.
        /// </summary>
        public bool IsA(Function function)
        {
            for (var parent = Value >> 8; parent != 0; parent >>= 8)
            {
                if (parent == function.Value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gibt an, ob ein Recht auf <paramref name="function"/> diese Funktion abdeckt: dieselbe Funktion oder ein Vorfahre.
        /// </summary>
        public bool SatisfiedBy(Function function)
            => this == function || IsA(function);

        public static bool operator ==(Function left, Function right)
            => left.Value == right.Value;

        public static bool operator !=(Function left, Function right)
            => !(left == right);

        public static explicit operator Function(int value)
            => new Function((uint)value);

        public bool Equals(Function other)
            => this == other;

        public override bool Equals(object obj)
            => obj is Function other && Equals(other);

        public override int GetHashCode()
            => Value.GetHashCode();
    }
}
