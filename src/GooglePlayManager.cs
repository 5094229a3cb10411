using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

/// <summary>
/// Google Play sign-in and the cloud copy of the save. The cloud keeps the save file in
/// persistentDataPath/Cloud; saving copies SaveAndLoadData's file there, loading copies it back
/// and reloads the data. Both need a signed-in user.
/// </summary>
public class GooglePlayManager : MonoBehaviour
{
    static string CloudSavePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "Cloud", Path.GetFileName(SaveAndLoadData.SavePath));
        }
    }

    public void InitGPGS()
    {
        PlayGamesPlatform.Activate();
    }

    public void LoginGPGS()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Google Play login : " + success);
            if (success)
            {
                lobbycheckFileExistenceRoutine();
            }
        });
    }

    public void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
        lobbycheckFileExistenceRoutine();
    }

    /// <summary>
    /// Saves the game and copies the save to the cloud; without a signed-in user nothing is copied.
    /// </summary>
    public void SaveToCloud()
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }
        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
        if (File.Exists(SaveAndLoadData.SavePath))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CloudSavePath));
            File.Copy(SaveAndLoadData.SavePath, CloudSavePath, true);
        }
    }

    /// <summary>
    /// The settings button: signs in first when needed, else saves to the cloud and enables loading.
    /// </summary>
    public void SaveToCloudButton()
    {
        if (!Social.localUser.authenticated)
        {
            LoginGPGS();
            return;
        }
        SaveToCloud();
        lobbycheckFileExistenceRoutine();
    }

    public void LoadFromCloud()
    {
        if (!Social.localUser.authenticated || !File.Exists(CloudSavePath))
        {
            return;
        }
        File.Copy(CloudSavePath, SaveAndLoadData.SavePath, true);
        SaveAndLoadData.InsSaveLoad.Load();

        if (GameObject.Find("Stage Scroll Snap") != null)
        {
            GameObject.Find("Stage Scroll Snap").GetComponent<StageScrollManager>().refreshItem();
        }
        if (GameObject.Find("InappManager") != null)
        {
            GameObject.Find("InappManager").GetComponent<InappManager>().refreshItem();
        }
    }

    /// <summary>
    /// The lobby's load buttons work only for a signed-in user with a cloud save; otherwise they
    /// are disabled and show their child 7.
    /// </summary>
    public void lobbycheckFileExistenceRoutine()
    {
        bool canLoad = Social.localUser.authenticated && File.Exists(CloudSavePath);
        string[] buttons = new string[] { "GoogleLoad_Button_First", "GoogleLoad_Button" };
        for (int i = 0; i < buttons.Length; i++)
        {
            if (GameObject.Find(buttons[i]) != null)
            {
                GameObject.Find(buttons[i]).GetComponent<Button>().interactable = canLoad;
                GameObject.Find(buttons[i]).transform.GetChild(7).gameObject.SetActive(!canLoad);
            }
        }
    }
}
