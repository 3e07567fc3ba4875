/*
 * UI subclass whose single constructor is private, blocking outside construction with new.
 */
using VoxelBusters.NativePlugins.Internal;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class UIAndroid : UI
	{
		#region Constructors

		private UIAndroid ()
		{}
		#endregion
	}	
}
