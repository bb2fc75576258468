using UnityEngine;

namespace ProGrids {
	/**
     * Similar to ProGrids.eAxisBits except here the axis are given unique identifiers instead of flags.
     */
	public enum Axis {
		None = 0,
		X = 1,
		Y = 2,
		Z = 4,
		/// <summary>
		/// NegY and NegZ combine several bits, so they are not single-bit flags.
		/// </summary>
		NegX = 1 << 3,
		NegY = 1 << 4 | 1 << 2 | 1 << 1,
		NegZ = 1 << 5 | 1 << 4 | 1 << 1
	}
}
