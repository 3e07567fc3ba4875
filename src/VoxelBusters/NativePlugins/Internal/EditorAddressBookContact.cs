/*
 * Editor variant of AddressBookContact constructed from another AddressBookContact instance.
 */
namespace VoxelBusters.NativePlugins.Internal
{
	public class EditorAddressBookContact : AddressBookContact 		
	{
		#region Constructors

		public EditorAddressBookContact (AddressBookContact _source)
		{}
		#endregion
	}
}
