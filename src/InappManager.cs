using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's counters, and the shop goods that change a state rather than a count: ad removal,
/// infinite hearts and infinite wings. Each purchase is saved, then the counters redrawn.
/// </summary>
public class InappManager : MonoBehaviour
{
    /// <summary>The hearts and wings counters, each shown as its infinite icon when infinite.</summary>
    public CheckPointSetManager HeartWingCounters;
    public Text KeyText;
    public Text CoinText;

    public void refreshItem()
    {
        HeartWingCounters.refreshinform();
        KeyText.text = InsCommon.Ins.aTotalKey.ToString();
        CoinText.text = InsCommon.Ins.aTotalCoin.ToString();
    }

    /// <summary>
    /// Interstitial ads are skipped for bundle buyers, so ad removal is recorded as a bundle purchase.
    /// </summary>
    public void purchaseAdRemove()
    {
        InsNonGameData.Ins.changeIsBuyBundleProduct(true);
        saveAndRefresh();
    }

    public void purchaseInfinteHeart()
    {
        StartCoroutine(saveAndRefreshNextFrame());
    }

    public void purchaseInfinteWing()
    {
        StartCoroutine(saveAndRefreshNextFrame());
    }

    /// <summary>
    /// The callers set the infinite flags themselves, InAppPurchaser only after calling here, so the
    /// save and the redraw wait one frame.
    /// </summary>
    IEnumerator saveAndRefreshNextFrame()
    {
        yield return null;
        saveAndRefresh();
    }

    void saveAndRefresh()
    {
        if (SaveAndLoadData.InsSaveLoad != null)
        {
            SaveAndLoadData.InsSaveLoad.saveAll();
        }
        refreshItem();
    }
}
