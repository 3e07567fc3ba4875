using UnityEngine;

namespace VoxelBusters.Utility
{
	public class ExecuteOnValueChangeAttribute : PropertyAttribute
	{
		public ExecuteOnValueChangeAttribute (string _invokeMethod)
		{}
	}
}
