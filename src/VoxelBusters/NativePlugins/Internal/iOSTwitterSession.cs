/*
 * iOS TwitterSession variant constructed from a non-generic IDictionary of session data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class iOSTwitterSession : TwitterSession
	{
		#region Constructors

		public iOSTwitterSession (IDictionary _sessionJsonDict)
		{}
		#endregion
	}
}
