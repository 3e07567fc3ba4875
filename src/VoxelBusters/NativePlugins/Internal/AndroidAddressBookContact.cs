/*
 * Android variant of AddressBookContact, constructed from a non-generic IDictionary of contact
 * info.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class AndroidAddressBookContact : AddressBookContact
	{
		#region Constructors

		public AndroidAddressBookContact (IDictionary _contactInfoJsontDict)
		{}
		#endregion
	}
}
