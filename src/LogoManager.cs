using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Leaves the logo scene for the lobby (build index 1) once the lobby has loaded in the background.
/// </summary>
public class LogoManager : MonoBehaviour
{
    bool IsLoading;

    /// <summary>
    /// InsDonDestroy calls this each time its stage bundles are loaded; only the first call loads.
    /// </summary>
    public void startAsynchronousLoad()
    {
        if (IsLoading)
        {
            return;
        }
        IsLoading = true;
        StartCoroutine(AsynchronousLoad());
    }

    IEnumerator AsynchronousLoad()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(1);
        ao.allowSceneActivation = false;
        // Unity stops a held load at 0.9 until activation is allowed.
        while (ao.progress < 0.9f)
        {
            yield return null;
        }
        ao.allowSceneActivation = true;
        yield return ao;
    }
}
