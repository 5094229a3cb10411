using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the tip shown on the loading screens from the inspector's TipList.
/// </summary>
public class TipManager : MonoBehaviour
{
    public List<string> TipList = new List<string>();

    // Kept across scene loads: the lobby shows the tip the stage picked on its way home.
    static string Tip = "";

    public void setRandomTip()
    {
        if (TipList.Count > 0)
        {
            Tip = TipList[Random.Range(0, TipList.Count)];
        }
    }

    public string getTip()
    {
        return Tip;
    }
}
