/*
 * iOS TwitterUser variant constructed from a non-generic IDictionary of user data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class iOSTwitterUser : TwitterUser
	{
		#region Constructors

		public iOSTwitterUser (IDictionary _userJsonDict)
		{}
		#endregion
	}
}
