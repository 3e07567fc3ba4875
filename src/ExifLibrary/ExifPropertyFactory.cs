/*
 * Declares an empty ExifPropertyFactory class in the ExifLibrary namespace.
 */
namespace ExifLibrary {
	public class ExifPropertyFactory {}
}
