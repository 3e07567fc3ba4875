/*
 * Serializable cloud services settings holding an AndroidSettings section whose single field is a
 * float sync interval; the nested class is internal, so code outside this assembly cannot name it.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class CloudServicesSettings 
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
			private float m_syncInterval;
		}
		#endregion
	}
}
