/*
 * Base request type whose protected constructor takes a URL and an asynchronous flag.
 */
namespace VoxelBusters.Utility
{
	public class Request 
	{		
		#region Constructors

		protected Request (URL _URL, bool _isAsynchronous){}
		#endregion
	}
}
