/*
 * Drives a paged comic viewer. OnEnable resets it to page 0. nextBtn and prevBtn swap the
 * CartoonView sprite and replay a DOTween animation whose id is the new page index. DoPauseContol
 * reacts when tweens with a given id are paused. CurrentPage is the only state and indexes
 * Cartoon. The last page is entered with a zoom-in and cannot be left backwards. Leaving it
 * through closeStory or DoPauseContol(7) deactivates this object, which runs OnDisable to pause
 * and rewind the tweens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{
    public Sprite[] Cartoon;
    public GameObject CartoonView;
    public GameObject NextBtn;
    public GameObject PrevBtn;
    public GameObject Text;
    public GameObject Closebtn;

    /// <summary>
    /// Index into Cartoon for the shown sprite. The buttons keep it in 0..Cartoon.Length-1 by
    /// hiding PrevBtn on page 0 and closing the story on the last page.
    /// </summary>
    private int CurrentPage;


    private void OnEnable()
    {
        // Restores the image alpha and NextBtn state that DoPauseContol(7) cleared, so reopening
        // the story starts from a visible first page.
        NextBtn.GetComponent<Image>().color = new Color(0, 0, 0 ,1);
        CartoonView.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        NextBtn.SetActive(true);
        CartoonView.SetActive(true);

        CartoonView.transform.localPosition = new Vector3(0, 0, 0);
        CartoonView.transform.localScale = new Vector3(1, 1, 1);
        CartoonView.transform.localRotation = Quaternion.Euler(0, 0, 0);

        CurrentPage = 0;
        CartoonView.GetComponent<Image>().sprite = Cartoon[CurrentPage];

        PrevBtn.SetActive(false);
        Text.SetActive(true);
        Closebtn.SetActive(true);
    }

    private void OnDisable()
    {
        CartoonView.transform.GetChild(0).gameObject.SetActive(false);
        // Pausing and then rewinding returns the tweens to their start, so the next OnEnable does
        // not continue a half-played effect.
        CartoonView.GetComponent<DOTweenAnimation>().DOPause();
        CartoonView.GetComponent<DOTweenAnimation>().DORewind();
    }

    public void nextBtn()
    {
        // With five sprites the last index is 4: next on page 4 closes the story, and next on page
        // 3 takes the branch below to page 4.
        if(CurrentPage == Cartoon.Length - 1)
        {
            closeStory();
            return;
        }
        if(CurrentPage == Cartoon.Length - 2)
        {
            // Text and PrevBtn are hidden so the last page can only be left forward.
            Text.SetActive(false);
            PrevBtn.SetActive(false);

            CurrentPage++;
            CartoonView.GetComponent<Image>().sprite = Cartoon[CurrentPage];

            //Effection start
            CartoonView.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            // The last page starts shrunk to 0.3; pausing stops the previous page's tween before
            // the tween with the new page id plays from that scale.
            CartoonView.GetComponent<DOTweenAnimation>().DOPause();
            CartoonView.GetComponent<DOTweenAnimation>().DOPlayById(CurrentPage.ToString());

            return;
        }

        //Effection init
        if(CurrentPage == 1)
        {
            // CurrentPage still holds the old value here, so child 0 is shown only when moving
            // onto page 2, matching prevBtn.
            CartoonView.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            CartoonView.transform.GetChild(0).gameObject.SetActive(false);
        }

        PrevBtn.SetActive(true);

        CurrentPage++;
        CartoonView.GetComponent<Image>().sprite = Cartoon[CurrentPage];

        // The transform is reset because the previous tween or DoPauseContol may have left it
        // moved, scaled or rotated.
        CartoonView.transform.localPosition = new Vector3(0, 0, 0);
        CartoonView.transform.localScale = new Vector3(1, 1, 1);
        CartoonView.transform.localRotation = Quaternion.Euler(0, 0, 0);

        CartoonView.GetComponent<DOTweenAnimation>().DOPause();
        CartoonView.GetComponent<DOTweenAnimation>().DOPlayById(CurrentPage.ToString());

        //Page Move Sound
        AudioController.Play("PageMove");
    }

    public void prevBtn()
    {
        //prev btn false
        if(CurrentPage == 1)
        {
            // Hidden before the decrement, since stepping from page 1 to 0 leaves no earlier page;
            // prevBtn has no lower bound of its own and relies on this.
            PrevBtn.SetActive(false);
        }

        CurrentPage--;
        CartoonView.GetComponent<Image>().sprite = Cartoon[CurrentPage];
        // Child 0 shows only on page 2, here too when stepping back to it.
        CartoonView.transform.GetChild(0).gameObject.SetActive(CurrentPage == 2);

        //data init
        CartoonView.transform.localPosition = new Vector3(0, 0, 0);
        CartoonView.transform.localScale = new Vector3(1, 1, 1);
        CartoonView.transform.localRotation = Quaternion.Euler(0, 0, 0);

        CartoonView.GetComponent<DOTweenAnimation>().DOPause();
        CartoonView.GetComponent<DOTweenAnimation>().DOPlayById(CurrentPage.ToString());

        //Page Move Sound
        AudioController.Play("PageMove");
    }

    /// <summary>
    /// Pauses every tween with this id, then holds a pose for some ids: 4 tilts 12 degrees, 5
    /// scales to 1.2, 6 scales to 1.5 and starts the tween for the next page index, and 7 hides the
    /// viewer and deactivates this object.
    /// </summary>
    public void DoPauseContol(int id) //id = do tween play id
    {
        CartoonView.GetComponent<DOTweenAnimation>().DOPauseAllById(id.ToString());

        if(id == 4)
        {
            CartoonView.transform.localRotation = Quaternion.Euler(0, 0, 12);
        }

        if(id == 5)
        {
            CartoonView.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        if(id == 6)
        {
            CartoonView.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            CartoonView.GetComponent<DOTweenAnimation>().DOPlayById((CurrentPage+1).ToString());

        }

        if(id == 7)
        {
            CartoonView.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            NextBtn.SetActive(false);
            CartoonView.SetActive(false);
            // Deactivating runs OnDisable; the alpha and NextBtn changes above are undone by
            // OnEnable the next time.
            this.gameObject.SetActive(false);
        }
    }

    public void closeStory()
    {
        //Page Move Sound
        AudioController.Play("PageMove");

        this.gameObject.SetActive(false);
    }
}
