/*
 * BitConverterEx subclass whose constructor takes source and target ByteOrder values.
 */
using System.Linq;

namespace ExifLibrary {
	public class ExifBitConverter : BitConverterEx {
		public ExifBitConverter( BitConverterEx.ByteOrder from,ByteOrder to ) : base(BitConverterEx.ByteOrder.System, BitConverterEx.ByteOrder.System) {}
	}
}
