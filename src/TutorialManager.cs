/*
 * On scene start, shows the tutorial while aTutorialCount is below 2 outside challenge mode,
 * otherwise destroys the tutorial objects. The panel shown is chosen by the controller index saved
 * under the "Controller" PlayerPrefs key, defaulting to 0. CloseTuto and OpenTuto then toggle
 * TutoUI.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
    public GameObject TutoUI;
    public List<GameObject> TutoUIController;

    /// <summary>
    /// Left, Right and Jump are indexed in step with TutoUIController, so each needs at least as
    /// many entries.
    /// </summary>
    public List<GameObject> Left;
    public List<GameObject> Right;
    public List<GameObject> Jump;
    void Start()
    {
        if (InsCommon.Ins.aTutorialCount < 2 && !InsNonGameData.Ins.aIsChallengeMode)
        {
            TutoUI.SetActive(true);

            //선택한 UI 활성화.
            TutoUIController[PlayerPrefs.GetInt("Controller", 0)].SetActive(true);

            //선택하지 않은 것은 do pause.
            for (int i = 0; i < TutoUIController.Count; i++)
            {
                if (PlayerPrefs.GetInt("Controller", 0) == i)
                {
                    continue;
                }

                // Tweens for the controller types not in use are paused, so only the chosen panel
                // animates.
                Left[i].GetComponent<DOTweenAnimation>().DOPause();
                Right[i].GetComponent<DOTweenAnimation>().DOPause();
                Jump[i].GetComponent<DOTweenAnimation>().DOPause();

            }
        }
        else
        {
            // GameObject.Find returns null for missing or inactive objects, so both of these must
            // exist and be active, or this throws.
            Destroy(GameObject.Find("TutorialTrigger").gameObject);
            Destroy(GameObject.Find("TutorialCanvas").gameObject);
        }
    }

    public void CloseTuto()
    {
        if (TutoUI != null)
        {
            TutoUI.SetActive(false);
        }
    }
    public void OpenTuto()
    {
        if (TutoUI != null)
        {
            TutoUI.SetActive(true);
        }
    }
}
