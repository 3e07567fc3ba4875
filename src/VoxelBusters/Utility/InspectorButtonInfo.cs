/*
 * Button descriptor whose constructor takes a button name, a tooltip and a method name.
 */
namespace VoxelBusters.Utility
{
	public class InspectorButtonInfo 
	{
		public InspectorButtonInfo (string _buttonName, string _toolTip, string _invokeMethod)
		{}
	}
}
