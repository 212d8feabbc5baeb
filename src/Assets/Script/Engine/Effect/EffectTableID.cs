/*
 * Wraps an integer effect table id in its own type. Equality, hashing, ordering and the == and !=
 * operators all compare only the wrapped int, so the type works as a dictionary key. Invalid holds
 * -1. Parse builds an id from a decimal string.
 */
namespace Assets.Script.Engine.Effect
{
    public struct EffectTableID
    {
        private readonly int m_value;

        public static EffectTableID Invalid = new EffectTableID(-1);

        public EffectTableID(int id)
        {
            m_value = id;
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        /// <summary>
        /// Values of any other type, including a boxed plain int with the same number, are never
        /// equal to an id.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj is EffectTableID) == false)
                return false;

            var id = (EffectTableID)obj;
            return m_value == id.m_value;
        }

        public override string ToString()
        {
            return string.Format("Effect Prefab Table ID: {0}", m_value);
        }

        public int CompareTo(EffectTableID other)
        {
            return m_value.CompareTo(other.m_value);
        }

        public int RawValue
        {
            get { return m_value; }
        }

        /// <summary>
        /// int.Parse throws FormatException for non-numeric text and OverflowException for values
        /// outside the int range.
        /// </summary>
        public static EffectTableID Parse(string s)
        {
            return new EffectTableID(int.Parse(s));
        }

        public static bool operator ==(EffectTableID lhs, EffectTableID rhs)
        {
            return lhs.m_value == rhs.m_value;
        }

        public static bool operator !=(EffectTableID lhs, EffectTableID rhs)
        {
            return lhs.m_value != rhs.m_value;
        }
    }
}
