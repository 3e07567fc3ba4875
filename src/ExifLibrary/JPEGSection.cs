/*
 * JPEG section type whose single constructor requires a JPEGMarker argument.
 */
namespace ExifLibrary {
	public class JPEGSection {
		#region Constructors
		public JPEGSection( JPEGMarker marker ) {
		}
		#endregion
	}
}
