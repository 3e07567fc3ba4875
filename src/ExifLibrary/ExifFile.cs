/*
 * ExifFile class that offers just a public parameterless constructor.
 */
namespace ExifLibrary {
	public class ExifFile {
		#region Constructors
		public ExifFile() {}
		#endregion
	}
}
