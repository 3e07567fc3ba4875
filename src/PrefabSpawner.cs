/*
 * Clones a prototype via Copy; returns null unless it's a DummyPrefab.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
    public iCopyable m_Copy;
    public DummyPrefab SpawnEnemy(DummyPrefab prototype)
    {
        m_Copy = prototype.Copy();
        return m_Copy as DummyPrefab;
    }
}
