/*
 * Generic Unity component base whose type argument must itself be a MonoBehaviour.
 */
using UnityEngine;

namespace VoxelBusters.DesignPatterns
{
	public class SingletonPattern<T> : MonoBehaviour where T:MonoBehaviour
	{
	}
}
