/*
 * Android WebViewMessage variant constructed from a non-generic IDictionary, the parameter named
 * _schemeDataJsonDict.
 */
using System.Collections;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins.Internal
{	
	public class AndroidWebViewMessage : WebViewMessage
	{
		#region Constructors

		public AndroidWebViewMessage (IDictionary _schemeDataJsonDict)
		{}
		#endregion
	}
}
