/*
 * Serializable utility settings combining a RateMyAppSettings field with a public nested
 * AndroidSettings section whose single field is the m_modifiesApplicationBadge flag.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class UtilitySettings 
	{
		#region Properties

		[SerializeField]
		private RateMyAppSettings  m_rateMyApp;

		[SerializeField]
		private AndroidSettings m_android;

		#endregion

		#region Nested Classes

		[System.Serializable]
		public class AndroidSettings
		{
			[SerializeField]
			private bool m_modifiesApplicationBadge;
		}
		#endregion
	}
}
