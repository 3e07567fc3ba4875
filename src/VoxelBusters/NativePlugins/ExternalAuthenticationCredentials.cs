/*
 * Credentials type constructed from a non-generic IDictionary payload.
 */
using System.Collections;

namespace VoxelBusters.NativePlugins
{
	public class ExternalAuthenticationCredentials 
	{
		#region Constructors

		public ExternalAuthenticationCredentials (IDictionary _payloadDict)
		{}
		#endregion
	}
}
