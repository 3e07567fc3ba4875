/*
 * Serializable Twitter settings storing a consumer key and a consumer secret as private string
 * fields that Unity serializes.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class TwitterSettings
	{
		#region Properties

		[SerializeField]
		private string m_consumerKey;
		
		[SerializeField]
		private string m_consumerSecret;

		#endregion
	}
}
