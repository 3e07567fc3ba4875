/*
 * String-keyed object dictionary whose single constructor is private, blocking outside
 * construction with new.
 */
using System.Collections.Generic;

namespace VoxelBusters.Utility
{
	public class Plist : Dictionary<string, object>
	{
		#region Constructors

		private Plist ()
		{}
		#endregion
	}
}
