/*
 * Checks the story viewer's paging on its cartoon view. StoryManager swaps the Image's sprite
 * through the Cartoon pages. On each step it plays tweens picked by id, shows or hides the
 * previous button, overlay and text, and closes itself when Next is pressed on the last page. Open
 * builds the set inside Host.Build. DoPauseContol is checked for the pose each step leaves the
 * view in.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : GameTest
{
    StoryManager story;
    GameObject view;

    void Open(int pages)
    {
        Host.Build(() =>
        {
            GameObject set = Obj("StorySet");
            view = Obj("CartoonView", set, typeof(Image));
            Obj("Effect", view);
            for (int i = 0; i < 8; i++) view.AddComponent<DOTweenAnimation>().autoPlay = false;
            int n = 0;
            foreach (DOTweenAnimation a in view.GetComponents<DOTweenAnimation>()) a.id = (n++).ToString();
            story = set.AddComponent<StoryManager>();
            story.Cartoon = Enumerable.Range(0, pages).Select(i => new Sprite { name = "page" + i }).ToArray();
            story.CartoonView = view;
            story.NextBtn = Obj("NextBtn", set, typeof(Image));
            story.PrevBtn = Obj("PrevBtn", set);
            story.Text = Obj("Text", set);
            story.Closebtn = Obj("Closebtn", set);
        });
    }

    /// <summary>
    /// First throws if no tween has the id, which fails the test at once.
    /// </summary>
    DOTweenAnimation Tween(string id) { return view.GetComponents<DOTweenAnimation>().First(a => a.id == id); }

    [Fact]
    public void L7_StoryPagesForwardAndBackAndTheLastPageCloses()
    {
        Open(4);
        Assert.Equal("page0", view.GetComponent<Image>().sprite.name);
        Assert.False(story.PrevBtn.activeSelf);

        story.nextBtn();
        Assert.Equal("page1", view.GetComponent<Image>().sprite.name);
        Assert.True(story.PrevBtn.activeSelf);
        Assert.Equal(TweenState.Playing, Tween("1").state);
        story.nextBtn();
        // Child 0 of the view is the effect overlay, shown on page 2.
        Assert.True(view.transform.GetChild(0).gameObject.activeSelf);

        story.prevBtn();
        Assert.False(view.transform.GetChild(0).gameObject.activeSelf); // page 2's overlay only
        story.prevBtn();
        Assert.Equal("page0", view.GetComponent<Image>().sprite.name);
        Assert.False(story.PrevBtn.activeSelf);

        story.nextBtn(); story.nextBtn(); story.nextBtn();
        Assert.Equal("page3", view.GetComponent<Image>().sprite.name);
        Assert.False(story.Text.activeSelf);
        // On the last page the text is hidden and the view sits at scale 0.3.
        Assert.Equal(0.3f, view.transform.localScale.x, 3);

        // Next on the last page closes instead of stepping past the end, and closing rewinds the tweens.
        story.nextBtn();
        // Closing deactivates the story object and keeps the last sprite; the first tween on the
        // view ends Rewound.
        Assert.False(story.gameObject.activeSelf);
        Assert.Equal("page3", view.GetComponent<Image>().sprite.name);
        Assert.Equal(TweenState.Rewound, view.GetComponent<DOTweenAnimation>().state);
    }

    [Fact]
    public void L7_DoPauseContolPinsThePoseEachTweenEndsIn()
    {
        Open(4);
        story.nextBtn();
        // Steps 4 to 7 each pin a final pose: rotation 12, scale 1.2, then scale 1.5 with tween
        // "2" playing, and finally hiding the view and closing.
        story.DoPauseContol(4);
        Assert.Equal(12f, view.transform.localEulerAngles.z, 2);
        story.DoPauseContol(5);
        Assert.Equal(1.2f, view.transform.localScale.x, 3);
        story.DoPauseContol(6);
        Assert.Equal(1.5f, view.transform.localScale.x, 3);
        Assert.Equal(TweenState.Playing, Tween("2").state);
        story.DoPauseContol(7);
        Assert.False(view.activeSelf);
        Assert.False(story.gameObject.activeSelf);

        // Reopening the story shows the view again at full alpha.
        story.gameObject.SetActive(true);
        Assert.True(view.activeSelf);
        Assert.Equal(1f, view.GetComponent<Image>().color.a);
    }
}
