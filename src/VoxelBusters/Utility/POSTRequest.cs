/*
 * WebRequest subclass taking a URL, a parameters object and an asynchronous flag.
 */
namespace VoxelBusters.Utility
{
	public class POSTRequest : WebRequest
	{
		#region Constructors

		public POSTRequest (URL _URL, object _params, bool _isAsynchronous)
			:base(new URL(), null, false)
		{}
		#endregion
	}
}
