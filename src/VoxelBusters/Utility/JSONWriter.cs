/*
 * JSON writer whose single constructor takes an integer buffer length.
 */
namespace VoxelBusters.Utility
{
	public class JSONWriter	
	{
		#region Constructor

		public JSONWriter (int _bufferLength)
		{}
		#endregion
	}
}
