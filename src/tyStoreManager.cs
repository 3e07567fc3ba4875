/*
 * Spawns the store prefab at the origin and gives its TyInstoreManager that instance, so
 * CloseStore can destroy it.
 */
using UnityEngine;

public class tyStoreManager : MonoBehaviour
{
    public GameObject storePrefab;

    private GameObject storeHandle;
    public void OpenStore()
    {
            storeHandle=Instantiate(storePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            storeHandle.GetComponent<TyInstoreManager>().storePreHandle=storeHandle;
    }
}
