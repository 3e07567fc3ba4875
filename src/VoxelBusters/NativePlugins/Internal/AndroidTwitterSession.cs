/*
 * Android TwitterSession variant constructed from a non-generic IDictionary of session data.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins.Internal
{
	public class AndroidTwitterSession : TwitterSession
	{
		#region Constructors

		public AndroidTwitterSession (IDictionary _sessionJsonDict)
		{}
		#endregion
	}
}
