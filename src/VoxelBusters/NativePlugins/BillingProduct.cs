/*
 * Serializable product description with name, description, consumable flag, float price, developer
 * payload, per-platform identifiers and separate iOS and Android product ID strings.
 * m_productIdentifiers is the one protected field, so BillingProductMutable and its Android, iOS
 * and editor subclasses can read it directly while the rest stay private.
 */
using System;
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class BillingProduct 
	{
		#region Properties

		[SerializeField]
		private		string					m_name;
		
		[SerializeField]
		private		string					m_description;
		
		[SerializeField]
		private		bool					m_isConsumable;
		
		[SerializeField]
		private		float					m_price;
		
		[SerializeField]
		protected	PlatformValue[]			m_productIdentifiers;
				
		[SerializeField]
		private		string					m_developerPayload;
		
		[SerializeField]
		private		string					m_iosProductId;

		[SerializeField]
		private		string					m_androidProductId;

		#endregion
	}
}
