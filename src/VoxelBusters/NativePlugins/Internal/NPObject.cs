/*
 * Defines NPObject, whose constructor takes an NPObjectManager.eCollectionType, and
 * NPObjectManager, whose nested enum has GAME_SERVICES as its single member, the value
 * Achievement, AchievementDescription, Score and User pass.
 */
using UnityEngine;

using VoxelBusters.NativePlugins.Internal;

namespace VoxelBusters.NativePlugins.Internal 
{
	public class NPObject 
	{
		#region Constructors

		public NPObject (NPObjectManager.eCollectionType _collectionType)
		{}
		#endregion
	}

	public class NPObjectManager 
	{
		#region Constructors

		public NPObjectManager ()
		{}
		#endregion
	
		#region Nested Types

		public enum eCollectionType
		{
			GAME_SERVICES
		}
		#endregion
	}
}
