/*
 * Serializable media library settings whose public nested AndroidSettings section holds the
 * m_youtubeAPIKey string and the m_saveToGallerySavesToAppFolder flag, both private fields stored
 * by Unity through SerializeField.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class MediaLibrarySettings 
	{
		#region Properties

		[SerializeField]
		private AndroidSettings m_android;

		#endregion

		#region Nested Classes

		[System.Serializable]
		public class AndroidSettings
		{
			[SerializeField]
			private string m_youtubeAPIKey;

			[SerializeField]
			private bool m_saveToGallerySavesToAppFolder;
		}
		#endregion
	}
}
