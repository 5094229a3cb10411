/*
 * Each time the object is enabled, shows either the infinite icon or the count text for hearts and
 * for wings, chosen by flags in InsNonGameData.
 */
using UnityEngine;

public class CheckPointSetManager : MonoBehaviour
{
    public GameObject InfiniteHearts;
    public GameObject HeartsText;
    public GameObject InfiniteWings;
    public GameObject WingText;


    void Start()
    {
    }

    void OnEnable()
    {
        refreshinform();
    }

    public void refreshinform()
    {
        if(InsNonGameData.Ins.aIsInfiniteHeart)
        {
            InfiniteHearts.SetActive(true);
            HeartsText.SetActive(false);
        }
        else
        {
            InfiniteHearts.SetActive(false);
            HeartsText.SetActive(true);
        }
        
        if(InsNonGameData.Ins.aIsInfiniteWing)
        {
            InfiniteWings.SetActive(true);
            WingText.SetActive(false);
        }
        else
        {
            InfiniteWings.SetActive(false);
            WingText.SetActive(true);
        }

        // Both labels are set whatever the flags; the wing label shows the revive-goods total.
        HeartsText.GetComponent<UnityEngine.UI.Text>().text = InsCommon.Ins.aTotalHeart.ToString();
        WingText.GetComponent<UnityEngine.UI.Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
    }
    
    void Update()
    {

    }
}
