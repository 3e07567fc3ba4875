/*
 * Declares a JPEGMarker enumeration that, as shown, has no members.
 */
namespace ExifLibrary {
	public enum JPEGMarker {
	}
}
