using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game needs to write its save and its downloaded stages under persistentDataPath. The lobby
/// checks that at start and shows PermissionSet when the storage cannot be written.
/// </summary>
public class PermissionManager : MonoBehaviour
{
    public GameObject PermissionSet;

    public void initPermissionCheck()
    {
        PermissionSet.SetActive(false);
    }

    public void CheckPermissions()
    {
        string probe = Path.Combine(Application.persistentDataPath, "PermissionCheck.tmp");
        try
        {
            File.WriteAllText(probe, "");
            File.Delete(probe);
        }
        catch (Exception e)
        {
            Debug.Log("Storage is not writable : " + e.Message);
            PermissionSet.SetActive(true);
        }
    }
}
