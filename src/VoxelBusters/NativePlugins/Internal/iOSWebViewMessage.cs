/*
 * iOS WebViewMessage variant constructed from a non-generic IDictionary, the parameter named
 * _schemeDataJsonDict.
 */
using System.Collections;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins.Internal
{	
	public class iOSWebViewMessage : WebViewMessage
	{
		#region Constructors

		public iOSWebViewMessage (IDictionary _schemeDataJsonDict)
		{}
		#endregion
	}
}
