/*
 * Declares an empty MathEx class in the ExifLibrary namespace.
 */
namespace ExifLibrary {
	public class MathEx {}
}
