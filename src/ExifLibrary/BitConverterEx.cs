/*
 * Byte-order converter base with a ByteOrder enum of System, LittleEndian and BigEndian and a
 * constructor taking a source and a target order.
 */
using System.Linq;

namespace ExifLibrary {
	public class BitConverterEx {
		public enum ByteOrder {
			System,
			LittleEndian,
			BigEndian
		};

		#region Constructors
		public BitConverterEx( ByteOrder from, ByteOrder to ) {}

		#endregion
	}
}
