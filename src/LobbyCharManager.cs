using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's character screen. It shows one character at a time (aSaveIndex): owned, rented for
/// a number of plays (watching an ad), or locked. A shown character that can be played becomes
/// the selected one.
/// </summary>
public class LobbyCharManager : MonoBehaviour
{
    /// <summary>Characters are numbered 0 (free) to TotalCharacterNumber.</summary>
    public int TotalCharacterNumber = 64;
    /// <summary>How many plays one rewarded ad rents the shown character for.</summary>
    public int TempCharUseCount = 3;

    public Text CoinText;
    public GameObject LockSet;
    public Text TempCountText;
    public GameObject GambleScreen;
    public GameObject GetaTempCharNotice;

    /// <summary>The character shown: the page of the character scroll.</summary>
    public int aSaveIndex
    {
        get
        {
            return GameObject.Find("Horizontal Scroll SnapForCharacter").GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage;
        }
    }

    /// <summary>
    /// Redraws the coins and the shown character's state, and selects it when it can be played.
    /// </summary>
    public void refresh()
    {
        CoinText.text = InsCommon.Ins.aTotalCoin.ToString();

        bool owned = InsCommon.Ins.checkPurchasedCharacter(aSaveIndex);
        int usesLeft = InsNonGameData.Ins.checkTempCharactersUsingNumberOfTimes(aSaveIndex);
        LockSet.SetActive(!owned && usesLeft < 1);
        TempCountText.gameObject.SetActive(!owned && usesLeft > 0);
        TempCountText.text = usesLeft.ToString();

        if (owned || usesLeft > 0)
        {
            InsCommon.Ins.aSelectedCharacterIndex = aSaveIndex;
        }
    }

    /// <summary>
    /// InAppPurchaser has marked the bought characters owned; this saves and shows it.
    /// </summary>
    public void buyCharacter_IAP()
    {
        save();
        refresh();
    }

    /// <summary>
    /// The reward of a watched ad: the shown character is rented for TempCharUseCount plays.
    /// </summary>
    public void openTempCharWithUnityAds()
    {
        InsNonGameData.Ins.changeTempCharactersUsingNumberOfTimes(aSaveIndex, TempCharUseCount);
        GetaTempCharNotice.SetActive(true);
        save();
        refresh();
    }

    public void closeGembleScreen()
    {
        GambleScreen.SetActive(false);
        refresh();
    }

    void save()
    {
        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
    }
}
