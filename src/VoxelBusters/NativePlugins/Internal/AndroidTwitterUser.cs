/*
 * Android TwitterUser variant constructed from a non-generic IDictionary of user data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class AndroidTwitterUser : TwitterUser
	{
		#region Constructors

		public AndroidTwitterUser (IDictionary _userJsonDict)
		{}
		#endregion
	}
}
