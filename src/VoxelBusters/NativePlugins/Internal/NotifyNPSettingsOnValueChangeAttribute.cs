/*
 * Attribute deriving from ExecuteOnValueChangeAttribute, built through a parameterless constructor
 * that passes null to the base.
 */
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Internal 
{
	public class NotifyNPSettingsOnValueChangeAttribute : ExecuteOnValueChangeAttribute 
	{
		#region Constructors
		public NotifyNPSettingsOnValueChangeAttribute () : base (null) {}
		#endregion
	}
}
