/*
 * Handles scene-level UI actions: applying saved music and effect volumes on start, opening panels
 * with or without stopping game time, returning home, and loading a scene behind a loading screen.
 * goHome saves progress and then calls startLoadingScreen. startLoadingScreen fills in a tip and
 * font before starting AsynchronousLoad. Every load targets the build index one above its
 * argument.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject PlaySet;
    public GameObject LoadingScreen;

    void Start()
    {
        // Each category is either full volume or muted, following the saved flags.
        if (InsCommon.Ins.isBgSoundFunc == true)
        {
            AudioController.SetCategoryVolume("Music", 1);
        }
        else
        {
            AudioController.SetCategoryVolume("Music", 0);
        }
        if (InsCommon.Ins.isBeepSoundFunc == true)
        {
            AudioController.SetCategoryVolume("SFX", 1);
        }
        else
        {
            AudioController.SetCategoryVolume("SFX", 0);
        }
    }
    public void openSet(GameObject input)
    {
        // openSet and closeSet are paired: openSet stops game time and music, and closeSet (or
        // goHome) sets the time scale back to 1.
        Time.timeScale = 0f;
        input.SetActive(true);

        //Whole Pause Music
        AudioController.PauseMusic(0f);
    }
    public void closeSet(GameObject input)
    {
        Time.timeScale = 1f;
        input.SetActive(false);

        //Whole Unpause Music
        AudioController.UnpauseMusic(0f);
    }
    public void openPopUpSet(GameObject input)
    {
        // Unlike openSet, popups leave game time and music running.
        input.SetActive(true);
    }

    public void closePopUpSet(GameObject input)
    {
        input.SetActive(false);
    }
    public void goHome()
    {
        //Freeze the Player on the ground
        PlayerMove.Ins.gameObject.GetComponent<Rigidbody>().isKinematic = true;

        // Restored here because goHome can be reached from a panel opened by openSet while time is
        // stopped.
        Time.timeScale = 1.0f;
        GameObject.Find("Player").GetComponent<Health>().changeStageBestScore();

        // Coins from the run are added to the saved total and then zeroed, so a second call does
        // not add them twice.
        InsCommon.Ins.changeTotalCoin(SpawnManager.Ins.CoinNumber);
        SpawnManager.Ins.CoinNumber = 0;

        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
        // An argument of 0 loads build index 1 through AsynchronousLoad.
        startLoadingScreen(0);
    }

    public void addOxygenTank()
    {

        InsCommon.Ins.changeHeart(5);
    }

    public void startLoadingScreen(int _Scene)
    {
        GameObject ThisLoadingScreen = GameObject.Find("LoadingSet").gameObject;

        //Set Tip
        if (GameObject.Find("TipManager") != null)
        {
            GameObject.Find("TipManager").GetComponent<TipManager>().setRandomTip();
            string tip = GameObject.Find("TipManager").GetComponent<TipManager>().getTip();

            // Children 4 and 5 of the loading panel both receive the tip, and both get the same
            // font below.
            ThisLoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().text = tip;
            ThisLoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().text = tip;
        }

        //Snap LangageType with Don Destroy
        if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Japanese)
        {
            // Korean and Japanese both use KoreanFont; every other language uses NormalFont.
            ThisLoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
            ThisLoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
        }
        else
        {
            ThisLoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            ThisLoadingScreen.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
        }

        //setting
        ThisLoadingScreen.transform.GetChild(0).gameObject.SetActive(true);

        // Started by name, so it can be stopped with StopCoroutine using the same string.
        StartCoroutine("AsynchronousLoad", _Scene);
    }

    IEnumerator AsynchronousLoad(int _Scene)
    {
        // Waits one frame so the activated loading panel is drawn before loading begins.
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(_Scene + 1);
        // While activation is held back, Unity stops progress at 0.9. The loop then allows
        // activation, the load finishes and isDone ends the loop. The clamp maps a raw 0.45 to
        // 0.5.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // [0, 0.9] > [0, 1]

            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            if (ao.progress == 0.9f)
            {
                ao.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    private void OnApplicationQuit()
    {
        // Saves on quit as well, covering exits that never pass through goHome.
        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
    }
}
