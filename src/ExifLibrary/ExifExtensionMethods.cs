/*
 * Declares an empty ExifExtensionMethods class in the ExifLibrary namespace.
 */
namespace ExifLibrary {
	public class ExifExtensionMethods {}
}
