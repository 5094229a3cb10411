/*
 * Each setter stores its value and redraws all three texts at once, and enabling the panel redraws
 * them again, so values set while the panel was hidden still show when it opens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ranking mode's game-over panel: the run's progress (percent), coins and crowns.
/// </summary>
public class RankModeInGameFailset : MonoBehaviour
{
    public Text ProgressText;
    public Text CoinText;
    public Text CrownText;

    float Progress;
    int Coin;
    int Crown;

    public float aProgress
    {
        get
        {
            return Progress;
        }
        set
        {
            Progress = value;
            show();
        }
    }
    public int aCoin
    {
        get
        {
            return Coin;
        }
        set
        {
            Coin = value;
            show();
        }
    }
    public int aCrown
    {
        get
        {
            return Crown;
        }
        set
        {
            Crown = value;
            show();
        }
    }

    void OnEnable()
    {
        show();
    }

    void show()
    {
        // N0 rounds to a whole number and adds the current culture's group separators, so a
        // progress of 87.6 shows as "88%".
        ProgressText.text = Progress.ToString("N0") + "%";
        CoinText.text = Coin.ToString();
        CrownText.text = Crown.ToString();
    }
}
