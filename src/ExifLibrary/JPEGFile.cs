/*
 * JPEGFile class with a parameterless constructor, with warning 0612 disabled for the file.
 */
#pragma warning disable 0612

namespace ExifLibrary {
	public class JPEGFile {
		#region Constructors
		public JPEGFile() {}
		#endregion
	}
}
