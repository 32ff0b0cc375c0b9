using System;

namespace GALROTEC.Flow
{
	public class IndexInterval
	{
		/// <summary>
		/// Range of the interval
		/// </summary>
		public readonly int FirstIndex, LastIndex;

		public IndexInterval(int first, int last)
		{
			FirstIndex = first;
			LastIndex = last;
		}

		/// <summary>
		/// Interval for 2..5 is 3. In the overlap tests below, ends that touch at one index count
		/// as overlapping.
		/// </summary>
		public int Interval { get { return LastIndex - FirstIndex; } }

		/// <summary>
		/// Test if the other intervals are interval range are super ranges of this interval.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool IsSubRangeOf(IndexInterval other)
		{
			// `this != other` is the value operator, so an equal interval is not a sub range: 2..5
			// is inside 1..5 but not inside 2..5.
			return other != null && (FirstIndex >= other.FirstIndex && LastIndex <= other.LastIndex) && this != other;
		}

		/// <summary>
		/// Test if the other interval is a sub interval of this interval.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool IsSuperRangeOf(IndexInterval other)
		{
			return other != null && other.IsSubRangeOf(this);
		}

		/// <summary>
		/// Test if this interval is overlaping another interval on its left
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool OverlapsOnLeftOf(IndexInterval other)
		{
			// True when this starts at or before other's start and reaches it. 1..3 overlaps on
			// the left of 3..6.
			return other != null && LastIndex >= other.FirstIndex && FirstIndex <= other.FirstIndex;
		}

		public bool OverlapsOnRightOf(IndexInterval other)
		{
			return other != null && LastIndex >= other.LastIndex && FirstIndex <= other.LastIndex;
		}

		public bool Overlaps(IndexInterval other)
		{
			// Also true when this contains other entirely, because then both side tests pass.
			return other != null && (OverlapsOnLeftOf(other) || OverlapsOnRightOf(other) || IsSubRangeOf(other));
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (obj is IndexInterval)
			{
				IndexInterval i = obj as IndexInterval;
				return FirstIndex == i.FirstIndex && LastIndex == i.LastIndex;
			}

			return false;
		}

		public bool Equals(IndexInterval i)
		{
			// The cast to object keeps the null check from going through the overloaded ==.
			if ((object)i == null)
				return false;

			return FirstIndex == i.FirstIndex && LastIndex == i.LastIndex;
		}

		/// <summary>
		/// Only the two bounds feed the hash, in line with Equals, so equal intervals hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + FirstIndex;
			hash = hash * 23 + LastIndex;

			return hash;
		}

		public static bool operator ==(IndexInterval lhs, IndexInterval rhs)
		{
			if (object.ReferenceEquals(lhs, rhs))
				return true;

			if ((object)lhs == null || (object)rhs == null)
				return false;

			return lhs.FirstIndex == rhs.FirstIndex && lhs.LastIndex == rhs.LastIndex;
		}

		public static bool operator !=(IndexInterval lhs, IndexInterval rhs)
		{
			return !(lhs == rhs);
		}
	}
}
