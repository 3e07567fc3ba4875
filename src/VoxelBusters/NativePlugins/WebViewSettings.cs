/*
 * Serializable web view settings whose internal AndroidSettings section holds one flag,
 * m_useNewActivityForFullScreenWebView; being internal, the nested type cannot be named outside
 * this assembly.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class WebViewSettings 
	{
		#region Properties

		[SerializeField]
		private AndroidSettings m_android;

		#endregion

		#region Nested Classes

		[System.Serializable]
		internal class AndroidSettings
		{
			[SerializeField]
			private bool m_useNewActivityForFullScreenWebView;
		}
		#endregion
	}
}
