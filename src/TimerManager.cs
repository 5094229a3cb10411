/*
 * Updates a countdown needle and label every frame from the shared heart-wait timer, showing a
 * fixed resting state when no wait is running.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public UnityEngine.UI.Text CountTimeText;
    public GameObject TimeNidle;

    void Update()
    {

        if (InsCommon.Ins.aIsWaitingHeart == false)
        {
            TimeNidle.transform.rotation = Quaternion.Euler(0, 0, -90);
            CountTimeText.text = "120초";
            return;
        }

        // The needle starts at -90 degrees and turns 3 degrees per elapsed second, so 10 seconds
        // gives -120. The label shows HeartWaitingTime minus the elapsed seconds, formatted with
        // N0.
        TimeNidle.transform.rotation = Quaternion.Euler(0, 0, -90 - (3 * (int)InsCommon.Ins.aAccureTime));

        int leftSeconds = InsDonDestroy.Ins.HeartWaitingTime - (int)InsCommon.Ins.aAccureTime;
        CountTimeText.text =  leftSeconds.ToString("N0") + "초";
    }
}
