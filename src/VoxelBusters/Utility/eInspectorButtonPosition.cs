namespace VoxelBusters.Utility
{
	public enum eInspectorButtonPosition
	{}
}
