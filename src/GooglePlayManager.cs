using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

/// <summary>
/// Google Play sign-in and the cloud copy of the save: saving writes SaveAndLoadData's file to
/// the Google Play saved game "SaveData", loading reads it back and reloads the data. Both need a
/// signed-in user.
/// </summary>
public class GooglePlayManager : MonoBehaviour
{
    const string CloudSaveName = "SaveData";

    /// <summary>The cloud save's bytes; null when there is none or no user is signed in.</summary>
    static byte[] ReadCloudSave()
    {
        SavedGame save = PlayGamesPlatform.Instance.SavedGames.Open(CloudSaveName);
        return save == null ? null : PlayGamesPlatform.Instance.SavedGames.Read(save);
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
    /// Saves the game and writes the save to the cloud; without a signed-in user nothing is written.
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
            SavedGame save = PlayGamesPlatform.Instance.SavedGames.Open(CloudSaveName);
            PlayGamesPlatform.Instance.SavedGames.Write(save, File.ReadAllBytes(SaveAndLoadData.SavePath));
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
        byte[] data = ReadCloudSave();
        if (data == null)
        {
            return;
        }
        File.WriteAllBytes(SaveAndLoadData.SavePath, data);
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
        bool canLoad = ReadCloudSave() != null;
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
