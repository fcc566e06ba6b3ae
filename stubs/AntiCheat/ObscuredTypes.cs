// Stand-in for the Anti-Cheat Toolkit's obscured types: here they hold plain values (nothing to
// hide from a memory scanner), convert both ways, compare and serialize like the values they hold.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        /// <summary>
        /// In the toolkit this field holds the value encrypted with a separate crypto key field and
        /// is decrypted on conversion. Here it is the number itself, so ++, -- and serialized data
        /// all work on plain ints.
        /// </summary>
        public int hiddenValue;

        ObscuredInt(int value) { hiddenValue = value; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.hiddenValue;
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.hiddenValue + 1);
        public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.hiddenValue - 1);
        public bool Equals(ObscuredInt other) => hiddenValue == other.hiddenValue;
        public int CompareTo(ObscuredInt other) => hiddenValue.CompareTo(other.hiddenValue);
        public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o);
        public override int GetHashCode() => hiddenValue.GetHashCode();
        public override string ToString() => hiddenValue.ToString();
        public string ToString(string format) => hiddenValue.ToString(format);
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        public float hiddenValue;

        ObscuredFloat(float value) { hiddenValue = value; }

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat value) => value.hiddenValue;
        public bool Equals(ObscuredFloat other) => hiddenValue.Equals(other.hiddenValue);
        public int CompareTo(ObscuredFloat other) => hiddenValue.CompareTo(other.hiddenValue);
        public override bool Equals(object obj) => obj is ObscuredFloat o && Equals(o);
        public override int GetHashCode() => hiddenValue.GetHashCode();
        public override string ToString() => hiddenValue.ToString();
        public string ToString(string format) => hiddenValue.ToString(format);
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        public string hiddenValue;

        ObscuredString(string value) { hiddenValue = value; }

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString value) => value?.hiddenValue;
        public static bool operator ==(ObscuredString a, ObscuredString b) => a?.hiddenValue == b?.hiddenValue;
        public static bool operator !=(ObscuredString a, ObscuredString b) => !(a == b);
        public bool Equals(ObscuredString other) => other != null && hiddenValue == other.hiddenValue;
        public override bool Equals(object obj) => obj is ObscuredString o && Equals(o);
        public override int GetHashCode() => hiddenValue?.GetHashCode() ?? 0;
        public override string ToString() => hiddenValue;
    }
}
