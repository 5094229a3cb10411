/*
 * Writes the heart total (type 0) or revive-goods total (type 1) into this object's Text every
 * frame, and blanks the label while the matching infinite flag is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayWing : MonoBehaviour {
    public int type=0;
	// Use this for initialization
	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
        refreshLabel();
    }


    /// <summary>
    /// Setting text to null empties the label, so an infinite counter shows no number; any other
    /// type value leaves the text as it was.
    /// </summary>
    public void refreshLabel()
    {
        if (type == 0)
        {
            if (InsNonGameData.Ins.aIsInfiniteHeart)
            {
                GetComponent<Text>().text = null;
            }
            else
            {
                GetComponent<Text>().text = InsCommon.Ins.aTotalHeart.ToString();
            }
        }
        else if (type == 1)
        {
            if (InsNonGameData.Ins.aIsInfiniteWing)
            {
                GetComponent<Text>().text = null;
            }
            else
            {
                GetComponent<Text>().text = InsCommon.Ins.aTotalReviveGoods.ToString();
            }
        }
    }
}
