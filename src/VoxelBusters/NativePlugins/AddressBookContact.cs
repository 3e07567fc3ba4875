/*
 * Serializable contact record holding first and last name, a Texture2D image, and string arrays of
 * phone numbers and email IDs; the Android, iOS and editor contact classes derive from it.
 */
using System;
using UnityEngine;

using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class AddressBookContact
	{
		#region Properties

		[SerializeField]
		private		string			m_firstName;

		[SerializeField]
		private		string			m_lastName;
		
		[SerializeField]
		private		Texture2D		m_image;
		
		[SerializeField]
		private		string[]		m_phoneNumberList;

		[SerializeField]
		private		string[]		m_emailIDList;		
		
		#endregion
	}
}
