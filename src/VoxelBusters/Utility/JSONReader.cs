/*
 * JSON reader whose single constructor takes the input JSON string.
 */
namespace VoxelBusters.Utility
{
	public class JSONReader 
	{
		#region Constructor

		public JSONReader (string _inputJSONString)
		{}
		#endregion
	}
}
