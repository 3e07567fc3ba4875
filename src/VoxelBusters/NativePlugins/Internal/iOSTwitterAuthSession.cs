/*
 * iOS TwitterAuthSession variant constructed from a non-generic IDictionary of session data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class iOSTwitterAuthSession : TwitterAuthSession
	{
		#region Constructors

		public iOSTwitterAuthSession (IDictionary _sessionJsonDict)
		{}
		#endregion
	}
}
