/*
 * Declares an ExifTag enumeration that, as shown, has no members.
 */
namespace ExifLibrary {
	public enum ExifTag {
	}
}
