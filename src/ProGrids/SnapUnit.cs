namespace ProGrids {

	/**
	 * @brief Units that are returned by ProGrids.
	 * @note Changing the order of this enum will break serialization.
	 */
	public enum SnapUnit {
		/// <summary>
		/// Order matters for serialization; append new units only at the end.
		/// </summary>
		Meter = 0,	/**< Base unit value (aka 100%). */
		Centimeter,	/**< Equal to 1/100 of a meter. */
		Millimeter,	/**< Equal to 1/1000 of a meter. */
		/// <summary>
		/// Example: 1 meter equals about 39.37 inches.
		/// </summary>
		Inch,		/**< Equal to 1/39.37007874 of a meter. */
		Foot,		/**< Equal to 1/3.280839895 of a meter. */
		Yard,		/**< Equal to 1/1.093613298 of a meter. */
		/// <summary>
		/// Extremely large; conversions into parsecs lose float precision.
		/// </summary>
		Parsec		/**< Equal to 1/3.08567802x10^16 of a meter. */
	};
}
