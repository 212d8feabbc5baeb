/*
 * Composite key pairing a mission type with a table ID, with equality, hashing and ordering (by
 * type, then ID) kept consistent so it can key collections.
 */
using System;

namespace ServerLibrary.Packets
{
	public struct MissionInfoKey
	{
		public MissionType MissionType;
		public MissionTableID ID;

		public override int GetHashCode()
		{
			// Multiplication binds tighter than XOR, so the type's hash is scaled by 397 before
			// the ID's hash is mixed in.
			return MissionType.GetHashCode() * 397 ^ ID.GetHashCode();
		}

		public override bool Equals (object obj)
		{
			if (!(obj is MissionInfoKey)) {
				return false;
			}

			MissionInfoKey other = (MissionInfoKey)obj;

			return this.MissionType == other.MissionType && 
				this.ID == other.ID;
		}

		public int CompareTo(MissionInfoKey other)
		{
			// The mission type decides the order; the ID only breaks ties.
			int r = this.MissionType.CompareTo(other.MissionType);
			if (r != 0) {
				return r;
			}

			return this.ID.CompareTo(other.ID);
		}

		public static bool operator ==(MissionInfoKey lhs, MissionInfoKey rhs)
		{
			return lhs.MissionType == rhs.MissionType && lhs.ID == rhs.ID;
		}

		public static bool operator !=(MissionInfoKey lhs, MissionInfoKey rhs)
		{
			return !(lhs == rhs);
		}
	}
}
