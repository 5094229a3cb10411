/*
 * Shows this object's Image once the infinite-heart flag (type 0) or infinite-wing flag (type 1)
 * is set, checking every frame; nothing here turns the Image back off.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayUnlimited : MonoBehaviour
{
    public int type = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        refreshLabel();
    }

    /// <summary>
    /// Type values other than 0 or 1 leave the Image untouched.
    /// </summary>
    public void refreshLabel()
    {
        if (type == 0)
        {
            if (InsNonGameData.Ins.aIsInfiniteHeart)
            {
                GetComponent<Image>().enabled = true;
            }
        }
        else if (type == 1)
        {
            if (InsNonGameData.Ins.aIsInfiniteWing)
            {
                GetComponent<Image>().enabled = true;
            }
        }
    }
}
