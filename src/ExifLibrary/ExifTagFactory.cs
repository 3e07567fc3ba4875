/*
 * Declares an empty ExifTagFactory class in the ExifLibrary namespace.
 */
namespace ExifLibrary {
	public class ExifTagFactory {}
}
