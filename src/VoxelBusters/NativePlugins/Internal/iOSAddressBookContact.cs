/*
 * iOS variant of AddressBookContact constructed from a non-generic IDictionary of contact info.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class iOSAddressBookContact : AddressBookContact
	{
		#region Constructors

		public iOSAddressBookContact (IDictionary _contactInfoDict)
		{}
		#endregion
	}
}
