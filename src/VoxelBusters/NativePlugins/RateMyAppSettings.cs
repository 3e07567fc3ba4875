namespace VoxelBusters.NativePlugins
{
	[System.Serializable]
	public class RateMyAppSettings
	{}
}
