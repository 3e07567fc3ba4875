using UnityEngine;

/// <summary>
/// A prototype that PrefabSpawner copies: Copy instantiates this object and gives the copy's component.
/// </summary>
public class DummyPrefab : MonoBehaviour, iCopyable
{
    public iCopyable Copy()
    {
        return Instantiate(this);
    }
}
