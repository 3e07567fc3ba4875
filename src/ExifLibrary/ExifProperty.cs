/*
 * ExifProperty class whose single constructor requires an ExifTag argument.
 */
namespace ExifLibrary {
	public class ExifProperty {
		#region Constructors
		public ExifProperty( ExifTag tag ) {
		}
		#endregion
	}
}
