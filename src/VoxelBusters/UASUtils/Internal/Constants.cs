/*
 * Unity component named Constants with no access modifier, so it is internal to its assembly.
 */
using UnityEngine;

namespace VoxelBusters.UASUtils.Internal
{
	class Constants : MonoBehaviour
	{}
}
