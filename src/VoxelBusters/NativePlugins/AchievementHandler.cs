/*
 * Declares an empty AchievementHandler class in the NativePlugins namespace.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class AchievementHandler
	{}
}
