/*
 * Serializable ranges that produce a new random value each time Value is read or the struct is
 * implicitly converted to a number.
 */
using System;
using UnityEngine;

namespace Lorrorio.Core {
	[Serializable]
	public struct MinMaxFloat {
		public float min;
		public float max;
		
		public float Value => UnityEngine.Random.Range(min, max);

		public static implicit operator Single(MinMaxFloat val) {
			return val.Value;
		}
	}

	[Serializable]
	public struct MinMaxInt {
		public int min;
		public int max;

		/// <summary>
		/// Adds one because Unity's integer Random.Range excludes its upper bound, so min 1 and max
		/// 3 call Range(1, 4) and yield 1, 2 or 3.
		/// </summary>
		public int Value => UnityEngine.Random.Range(min, max + 1);

		public static implicit operator int(MinMaxInt val) {
			return val.Value;
		}
	}
}
