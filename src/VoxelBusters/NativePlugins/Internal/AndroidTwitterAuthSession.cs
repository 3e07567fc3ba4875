/*
 * Android TwitterAuthSession variant constructed from a non-generic IDictionary of session data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class AndroidTwitterAuthSession : TwitterAuthSession
	{
		#region Constructors

		public AndroidTwitterAuthSession (IDictionary _sessionJsonDict)
		{}
		#endregion
	}
}
