/*
 * Builds a horizontally snapping row of stage cards, one for each entry in
 * InsDonDestroy.Ins.StageInformList plus a coming-soon card at the end. It keeps each card's
 * highlight, unlock state, saved progress and localized text in step with shared game state, and
 * it also keeps the currency counters up to date. Awake runs InitializeStage, which creates the
 * cards, orders them by StageSortIndex and applies fonts and text. Start refreshes the counters
 * and subscribes changeThemeInfomeLoanguage to LobbyManager.OnChange; OnDestroy removes that
 * subscription. Cards are stored in StageButtons by list position, while pages are matched through
 * StageSortIndex. Each card element is reached through fixed child indices in the prefab.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Runs as a scene component on the same GameObject as a HorizontalScrollSnap, and every page read
/// or page move goes through GetComponent on it. The public Text, Image, RectTransform and prefab
/// fields are used without null checks, so they must be assigned before Awake.
/// </summary>
public class StageScrollManager : MonoBehaviour
{
    /// <summary>
    /// Ins is reassigned by every constructor call, so it points at whichever instance was
    /// constructed last, and is null until the scene object is constructed.
    /// </summary>
    public static StageScrollManager Ins;
    /// <summary>
    /// Assigning Ins in the constructor rather than in Awake makes it available as soon as the
    /// component object exists, before this component's own Awake runs.
    /// </summary>
    public StageScrollManager() { Ins = this; }

    /// <summary>
    /// Parent of every stage card and of the coming-soon card. InitializeStage sets the order of
    /// its children from each stage's StageSortIndex.
    /// </summary>
    public RectTransform StageScrollingPanel;
    /// <summary>
    /// Cloned once per stage entry. The code reaches into the clone's first child by fixed
    /// positions up to 27, with a further level under children 20, 22 and 24. Reordering or
    /// removing children in the prefab changes which element each line writes to, or makes a
    /// GetChild call fail.
    /// </summary>
    public GameObject StageButtonPrefab;
    /// <summary>
    /// Holds the created cards in the same order as StageInformList, so StageButtons[i] belongs to
    /// StageInformList[i] whatever page it appears on. It stays null until InitializeStage runs,
    /// and of the methods that read it, only refreshStageCard checks for that.
    /// </summary>
    GameObject[] StageButtons;

    public RectTransform StageCenter;

    int StageSet = 0;

    public int StageNumber = 0;

    /// <summary>
    /// Shows the 1-based page over the page total, where the total is the stage count plus one for
    /// the coming-soon card. With 12 stages on page 0 it reads 1/13; on the coming-soon page it
    /// reads 13/13.
    /// </summary>
    public Text CurrentPageText;

    /// <summary>
    /// This trio and the _S trio below always receive the same totals from InsCommon.Ins:
    /// aTotalHeart, aTotalReviveGoods and aTotalKey, in that order.
    /// </summary>
    public Text HeartText;
    public Text FlyText;
    public Text KeyText;

    /// <summary>
    /// Second display of the same three totals. InitializeStage and refreshItem update both trios
    /// together, so any new place that updates one trio has to update the other as well.
    /// </summary>
    public Text HeartText_S;
    public Text FlyText_S;
    public Text KeyText_S;

    public Image LockIcon;

    public int SaveIndex;

    /// <summary>
    /// Root object of the drag tutorial. closeDragTutorialSet deactivates it one second after the
    /// counted drag that pushes aScrollTutorial above 2.
    /// </summary>
    public GameObject DragTutorialSet;
    /// <summary>
    /// When the tutorial ends, this image fades out and stops catching raycasts at once, so touches
    /// reach the scroll view while the fade is still running.
    /// </summary>
    public Image DragTutorialBlockImage;
    public Text DragTutorialText;


    /// <summary>
    /// Applied to child 2 of the card on the current page: fully opaque white, so that element
    /// shows at full strength.
    /// </summary>
    Color CurrentColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// The same white with alpha 0. It makes child 2 invisible on every other card without
    /// deactivating it, so its tween component stays reachable for changePage.
    /// </summary>
    Color UnCurrentColor = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// Copy of the scroll snap's _currentPage, refreshed by InitializeStage and changePage. A page
    /// number p selects the card whose StageSortIndex equals p. When p equals the stage count, the
    /// coming-soon card is showing and no stage card matches.
    /// </summary>
    public int CurrentPage = 0;
    int PrevPage;

    int NextPage = 1;

    /// <summary>
    /// Instantiated once, after the stage cards have been sorted. SetParent appends it as the last
    /// child of the panel, so it becomes the last page.
    /// </summary>
    public GameObject ComingSoonStagePrefab;

    /// <summary>
    /// Builds every card, and must run before any other method here reads StageButtons. It reads
    /// InsDonDestroy.Ins, InsCommon.Ins, InsNonGameData.Ins and LanguageDictionary.Ins directly, so
    /// all of them must already exist when Awake fires. For each card it sets edge markers, unlock
    /// and current-page state, colors, name, preview, difficulty label, numbers and saved progress.
    /// It then sets fonts, orders the cards by StageSortIndex, starts the tweens at list position
    /// 8, appends the coming-soon card, fills the counters and reapplies the language text.
    /// </summary>
    void InitializeStage()
    {
        // Takes the snap component's current page as the starting page. GetComponent finds the
        // snap only on this same GameObject.
        CurrentPage = GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage;

        // Only the Length of this array is read. It equals the stage count and sets the size of
        // StageButtons.
        int[] ContinentColors = new int[(InsDonDestroy.Ins.StageInformList).Count];
        StageButtons = new GameObject[ContinentColors.Length];

        CurrentPageText.text = (CurrentPage + 1).ToString() + "/" + ((InsDonDestroy.Ins.StageInformList).Count + 1).ToString();

        for (int i = 0; i < ContinentColors.Length; i++)
        {
            // Created at the origin and then parented with worldPositionStays set to false. The
            // card therefore keeps its prefab's local values under StageScrollingPanel instead of
            // being adjusted to hold a world position.
            GameObject ContinentColorButton = Instantiate(StageButtonPrefab, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
            ContinentColorButton.transform.SetParent(StageScrollingPanel, false);
            // Forces scale 1 on the card root, whatever scale the prefab was saved with.
            ContinentColorButton.transform.localScale = new Vector3(1f, 1f, 1f);
            // Names follow list position: Stage0 is StageInformList[0], whatever page that card
            // ends up on.
            ContinentColorButton.name = "Stage" + i.ToString();
            // Child 0 of the card's first child shows only when sort index is 0, and child 1 shows
            // only when sort index is Length - 1. Middle cards hide both. With 12 stages, sort
            // index 11 shows child 1 alone. With a single stage, the first branch wins and only
            // child 0 shows.
            if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex == 0)
            {
                ContinentColorButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
            else if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex == ContinentColors.Length - 1)
            {
                ContinentColorButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                ContinentColorButton.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
            }

            // Children 24 and 25 are hidden when getStageInfiniteUnLock passes for the stage's
            // StageIndex. If it fails, getStageNowUnLock is tried, and the two children are shown
            // only when both checks fail. refreshItem and refreshStageCard repeat this rule and
            // have to stay in step with it.
            if (InsCommon.Ins.getStageInfiniteUnLock(InsDonDestroy.Ins.StageInformList[i].StageIndex))
            {
                ContinentColorButton.transform.GetChild(0).GetChild(24).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(25).gameObject.SetActive(false);
            }
            else
            {
                if (InsCommon.Ins.getStageNowUnLock(InsDonDestroy.Ins.StageInformList[i].StageIndex))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).gameObject.SetActive(false);
                    ContinentColorButton.transform.GetChild(0).GetChild(25).gameObject.SetActive(false);
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).gameObject.SetActive(true);
                    ContinentColorButton.transform.GetChild(0).GetChild(25).gameObject.SetActive(true);
                }
            }
            // Child 26 is hidden on the card for the current page and shown on all other cards.
            // changePage toggles it by the same test whenever the page changes.
            if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex == CurrentPage)
            {
                ContinentColorButton.transform.GetChild(0).GetChild(26).gameObject.SetActive(false);
            }
            else
            {
                ContinentColorButton.transform.GetChild(0).GetChild(26).gameObject.SetActive(true);
            }

            // The current card gets the opaque child 2 and scale 1; every other card gets the
            // transparent child 2 and scale 0.8. changePage applies the same values, so the first
            // frame agrees with later page changes.
            if (InsDonDestroy.Ins.StageInformList[i].StageSortIndex == CurrentPage)
            {
                ContinentColorButton.transform.GetChild(0).GetChild(2).GetComponent<Image>().color = CurrentColor;
                ContinentColorButton.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                ContinentColorButton.transform.GetChild(0).GetChild(2).GetComponent<Image>().color = UnCurrentColor;
                ContinentColorButton.transform.GetChild(0).localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }

            // Child 4 takes the stage's top color, while children 5 and 22 both take the bottom
            // color.
            ContinentColorButton.transform.GetChild(0).GetChild(4).GetComponent<Image>().color = InsDonDestroy.Ins.StageInformList[i].StageTopBackGround_;
            ContinentColorButton.transform.GetChild(0).GetChild(5).GetComponent<Image>().color = InsDonDestroy.Ins.StageInformList[i].StageBottomBackGround_;
            ContinentColorButton.transform.GetChild(0).GetChild(22).GetComponent<Image>().color = InsDonDestroy.Ins.StageInformList[i].StageBottomBackGround_;

            // Stage names come from StageNameDicList at list position i, keyed by the integer
            // value of the SystemLanguage enum. When the current language has no entry, the
            // English entry is read without a check, so every dictionary in the list needs an
            // English key or this line throws. Children 6 and 7 always receive the same string.
            if (LanguageDictionary.Ins.StageNameDicList[i].ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
            {
                ContinentColorButton.transform.GetChild(0).GetChild(6).GetComponent<Text>().text = LanguageDictionary.Ins.StageNameDicList[i][(int)InsDonDestroy.Ins.SystemLanguage_];
                ContinentColorButton.transform.GetChild(0).GetChild(7).GetComponent<Text>().text = LanguageDictionary.Ins.StageNameDicList[i][(int)InsDonDestroy.Ins.SystemLanguage_];

            }
            else
            {
                ContinentColorButton.transform.GetChild(0).GetChild(6).GetComponent<Text>().text = LanguageDictionary.Ins.StageNameDicList[i][(int)SystemLanguage.English];
                ContinentColorButton.transform.GetChild(0).GetChild(7).GetComponent<Text>().text = LanguageDictionary.Ins.StageNameDicList[i][(int)SystemLanguage.English];
            }

            // Child 8 shows the stage's preview sprite from StagePreview_.
            ContinentColorButton.transform.GetChild(0).GetChild(8).GetComponent<Image>().sprite = InsDonDestroy.Ins.StageInformList[i].StagePreview_;

            // The difficulty label is chosen by searching dictionary values, not keys. If
            // StageLevel_ equals any value in LevelLanguageDicList[0], that dictionary's text in
            // the display language is used; otherwise dictionary 1 is tried, and a string found in
            // neither falls to dictionary 2. For example, a level string found among dictionary
            // 1's values shows LevelLanguageDicList[1] in the current language. The result goes to
            // child 9 and to the first child of child 24.
            if(InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean)
            {
                if (LanguageDictionary.Ins.LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Korean];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Korean];
                }
                else if (LanguageDictionary.Ins.LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Korean];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Korean];
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Korean];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Korean];
                }
            }
            else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English)
            {
                if (LanguageDictionary.Ins.LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.English];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.English];
                }
                else if (LanguageDictionary.Ins.LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.English];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.English];
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.English];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.English];
                }
            }
            else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Spanish)
            {
                if (LanguageDictionary.Ins.LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Spanish];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Spanish];
                }
                else if (LanguageDictionary.Ins.LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Spanish];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Spanish];
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Spanish];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Spanish];
                }
            }
            else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Chinese)
            {
                if (LanguageDictionary.Ins.LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Chinese];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Chinese];
                }
                else if (LanguageDictionary.Ins.LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Chinese];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Chinese];
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Chinese];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Chinese];
                }
            }
            else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Japanese)
            {
                if (LanguageDictionary.Ins.LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Japanese];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.Japanese];
                }
                else if (LanguageDictionary.Ins.LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Japanese];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.Japanese];
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Japanese];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.Japanese];
                }
            }
            else
            {
                // Languages other than Korean, English, Spanish, Chinese and Japanese show the
                // English difficulty label. The stage name set above still uses their own entry
                // when one exists.
                if (LanguageDictionary.Ins.LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.English];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[0][(int)SystemLanguage.English];
                }
                else if (LanguageDictionary.Ins.LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.English];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[1][(int)SystemLanguage.English];
                }
                else
                {
                    ContinentColorButton.transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.English];
                    ContinentColorButton.transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageDictionary.Ins.LevelLanguageDicList[2][(int)SystemLanguage.English];
                }
            }

            // Children 12 and 13 show the 1-based position in the sorted row, so sort index 0
            // reads 1 and sort index 11 reads 12.
            ContinentColorButton.transform.GetChild(0).GetChild(12).GetComponent<Text>().text = (InsDonDestroy.Ins.StageInformList[i].StageSortIndex + 1).ToString();
            ContinentColorButton.transform.GetChild(0).GetChild(13).GetComponent<Text>().text = (InsDonDestroy.Ins.StageInformList[i].StageSortIndex + 1).ToString();

            // Child 27 shows the raw StageIndex, which does not have to match either the list
            // position or the sort index.
            ContinentColorButton.transform.GetChild(0).GetChild(27).GetComponent<Text>().text = InsDonDestroy.Ins.StageInformList[i].StageIndex.ToString();


            // Saved progress is looked up by StageIndex in aIntegrationStageScoreArr, so that
            // array must have a slot for every StageIndex in the list. Percent is multiplied by
            // 100 and formatted with N0, which rounds to a whole number and uses the current
            // culture's group separator. A Percent of 0.456 shows 46%.
            ContinentColorButton.transform.GetChild(0).GetChild(14).GetComponent<Text>().text = (InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Percent * 100).ToString("N0") + "%";
            ContinentColorButton.transform.GetChild(0).GetChild(15).GetComponent<Text>().text = (InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Percent * 100).ToString("N0") + "%"; ;
            // Children 16 and 17 both show the saved coin count of the same entry.
            ContinentColorButton.transform.GetChild(0).GetChild(16).GetComponent<Text>().text = InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Coin.ToString();
            ContinentColorButton.transform.GetChild(0).GetChild(17).GetComponent<Text>().text = InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Coin.ToString();

            // 왕관
            if (InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Crown == 3)
            {
                // Children 3, 4 and 5 of child 20 form a first trio, and children 6, 7 and 8 a
                // second trio; slot 3+k pairs with slot 6+k. A crown count of n shows the first n
                // slots of the first trio and the remaining slots of the second. For 2 crowns,
                // children 3 and 4 show along with 8. Any value other than 1, 2 or 3, including 0
                // or a count above 3, shows only the second trio.
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(false);
            }
            else if (InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Crown == 2)
            {
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
            }
            else if (InsNonGameData.Ins.aIntegrationStageScoreArr[InsDonDestroy.Ins.StageInformList[i].StageIndex].Crown == 1)
            {
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                ContinentColorButton.transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
            }

            // Stored at list position i. The sort below moves the card's transform, not its slot
            // in this array.
            StageButtons[i] = ContinentColorButton;
        }
        // Languages other than Korean and English get NormalFont; Korean and English get
        // KoreanFont, so exactly one branch runs for every language. The same six Text elements
        // get the same rule in changeThemeInfomeLoanguage.
        for(int i = 0; i < StageButtons.Length; i++)
        {
            if(InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
            {
                StageButtons[i].transform.GetChild(0).GetChild(6).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                StageButtons[i].transform.GetChild(0).GetChild(7).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(0).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(1).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
            }
            else if(InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean || InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English)
            {
                StageButtons[i].transform.GetChild(0).GetChild(6).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                StageButtons[i].transform.GetChild(0).GetChild(7).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(0).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(1).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
            }
        }

        // Places each card at the sibling position equal to its StageSortIndex. The outer loop
        // runs once per entry, and each pass scans all entries for the one whose sort index equals
        // BoardNumber. For sort indices [2,0,1], the first pass places entry 1 at 0 and then entry
        // 2 at 1, and the second pass places entry 0 at 2. If the sort indices skip a number,
        // BoardNumber stops there, and cards with higher sort indices keep their instantiation
        // positions.
        int BoardNumber = 0;
        for (int i = 0; i < (InsDonDestroy.Ins.StageInformList).Count; i++)
        {
            for (int j = 0; j < (InsDonDestroy.Ins.StageInformList).Count; j++)
            {   
                if (BoardNumber == InsDonDestroy.Ins.StageInformList[j].StageSortIndex)
                {
                    // Moving a card straight to its sort index works because every smaller sort
                    // index has already been placed. Positions 0 to k-1 are therefore already held
                    // by the right cards when sort index k is placed.
                    StageButtons[j].transform.SetSiblingIndex(InsDonDestroy.Ins.StageInformList[j].StageSortIndex);
                    BoardNumber++;
                }
            }
        }
        // Starts the tweens on the root of the card at list position 8 and on that card's child 2.
        // This indexing needs at least nine stage entries. changePage later plays or pauses these
        // tweens page by page.
        StageButtons[8].transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlay();
        StageButtons[8].transform.GetChild(0).GetChild(2).GetComponent<DOTweenAnimation>().DOPlay();

        // Created after the sort, so it stays last and accounts for the extra page in
        // CurrentPageText. It is not stored in StageButtons, so none of the refresh methods update
        // it.
        GameObject ContinentColorButton_ = Instantiate(ComingSoonStagePrefab, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
        ContinentColorButton_.transform.SetParent(StageScrollingPanel, false);
        ContinentColorButton_.transform.localScale = new Vector3(1f, 1f, 1f);

        // Fills both counter trios from InsCommon.Ins. refreshItem repeats these six assignments.
        HeartText.text = InsCommon.Ins.aTotalHeart.ToString();
        FlyText.text = InsCommon.Ins.aTotalReviveGoods.ToString();
        KeyText.text = InsCommon.Ins.aTotalKey.ToString();
       
        HeartText_S.text = InsCommon.Ins.aTotalHeart.ToString();
        FlyText_S.text = InsCommon.Ins.aTotalReviveGoods.ToString();
        KeyText_S.text = InsCommon.Ins.aTotalKey.ToString();
        // Applies fonts and localized text again through the LanguageDictionary on the object
        // named LanguageDic. LobbyManager.OnChange takes the same path when it fires later.
        changeThemeInfomeLoanguage();
    }

    /// <summary>
    /// Takes no page argument and reads the snap's _currentPage itself, so it must run after the
    /// snap has updated that field. It highlights the card whose sort index matches the page, dims
    /// all other cards, switches the background track to the one named after the page and plays the
    /// page-move sound. On the coming-soon page no StageSortIndex matches, so every card is dimmed.
    /// </summary>
    public void changePage()
    {
        CurrentPage = GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage;
        CurrentPageText.text = (CurrentPage + 1).ToString() + "/" + ((InsDonDestroy.Ins.StageInformList).Count + 1).ToString();

        for (int i = 0; i < (InsDonDestroy.Ins.StageInformList).Count; i++)
        {
            if(InsDonDestroy.Ins.StageInformList[i].StageSortIndex == CurrentPage)
            {
                // DOPlay starts or resumes the tweens on the current card's root and on its child
                // 2. The explicit color, scale and child 26 state set afterwards match what
                // InitializeStage gives a current card.
                StageButtons[i].transform.GetChild(0).GetChild(2).GetComponent<DOTweenAnimation>().DOPlay();
                StageButtons[i].transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlay();
                StageButtons[i].transform.GetChild(0).GetChild(2).GetComponent<Image>().color = CurrentColor;
                StageButtons[i].transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                StageButtons[i].transform.GetChild(0).GetChild(26).gameObject.SetActive(false);
            }
            else
            {
                // Cards off the current page have their tweens paused in place, not rewound. They
                // then get the transparent child 2, scale 0.8 and a visible child 26.
                StageButtons[i].transform.GetChild(0).GetChild(2).GetComponent<DOTweenAnimation>().DOPause();
                StageButtons[i].transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPause();
                StageButtons[i].transform.GetChild(0).GetChild(2).GetComponent<Image>().color = UnCurrentColor;
                StageButtons[i].transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
                StageButtons[i].transform.GetChild(0).GetChild(26).gameObject.SetActive(true);
            }
                  
        }
        // Music follows the page number, not StageIndex: page 3 asks for the clip named Stg3BGM.
        // The track restarts only when isBgSoundFunc is set and that clip is not already playing,
        // so settling on the same page again keeps it running. On the coming-soon page, the
        // requested clip name carries the stage count.
        if(InsCommon.Ins.isBgSoundFunc)
        {
            if (!AudioController.IsPlaying("Stg" + CurrentPage.ToString() + "BGM"))
            {
                AudioController.StopMusic();
                AudioController.PlayMusic("Stg" + CurrentPage.ToString() + "BGM");
            }
        }

        // The page-move sound plays on every call, even when background music is off or the page
        // has not changed.
        AudioController.Play("PageMove");

    }

    /// <summary>
    /// Redraws both counter trios and each card's unlock state from InsCommon.Ins, and leaves
    /// highlight, text and progress untouched. It indexes StageButtons without a null check, so
    /// InitializeStage must have run first. Start calls it through EndDrag right after Awake has
    /// built the cards.
    /// </summary>
    public void refreshItem()
    {
        HeartText.text = InsCommon.Ins.aTotalHeart.ToString();
        FlyText.text = InsCommon.Ins.aTotalReviveGoods.ToString();
        KeyText.text = InsCommon.Ins.aTotalKey.ToString();

        HeartText_S.text = InsCommon.Ins.aTotalHeart.ToString();
        FlyText_S.text = InsCommon.Ins.aTotalReviveGoods.ToString();
        KeyText_S.text = InsCommon.Ins.aTotalKey.ToString();

        for (int j = 0; j < (InsDonDestroy.Ins.StageInformList).Count; j++)
        {
            // Same rule as in InitializeStage: children 24 and 25 show only when both
            // getStageInfiniteUnLock and getStageNowUnLock fail.
            if (InsCommon.Ins.getStageInfiniteUnLock(InsDonDestroy.Ins.StageInformList[j].StageIndex))
            {
                StageButtons[j].transform.GetChild(0).GetChild(24).gameObject.SetActive(false);
                StageButtons[j].transform.GetChild(0).GetChild(25).gameObject.SetActive(false);
            }
            else
            {
                if (InsCommon.Ins.getStageNowUnLock(InsDonDestroy.Ins.StageInformList[j].StageIndex))
                {
                    StageButtons[j].transform.GetChild(0).GetChild(24).gameObject.SetActive(false);
                    StageButtons[j].transform.GetChild(0).GetChild(25).gameObject.SetActive(false);
                }
                else
                {
                    StageButtons[j].transform.GetChild(0).GetChild(24).gameObject.SetActive(true);
                    StageButtons[j].transform.GetChild(0).GetChild(25).gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes counters and unlock state by calling refreshItem.
    /// </summary>
    public void EndDrag(int index)
    {
        refreshItem();
    }

    /// <summary>
    /// Counts pages from the far end. With 12 stages, page 0 gives 11, page 11 gives 0, and the
    /// coming-soon page 12 gives -1. It reads the snap component directly rather than CurrentPage,
    /// so it reflects the snap's state even before changePage has run.
    /// </summary>
    public int RealIndex()
    {
        return (InsDonDestroy.Ins.StageInformList.Count - GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage-1);
    }

    /// <summary>
    /// Building the cards in Awake fills StageButtons before this object's Start refreshes them and
    /// before changeThemeInfomeLoanguage is subscribed to language changes.
    /// </summary>
    public void Awake()
    {
        InitializeStage();
    }

    public void endScrollDrag()
    {
    }

    /// <summary>
    /// Refreshes counters and unlock state once, then subscribes to language changes so that a
    /// later change redraws the card text.
    /// </summary>
    public void Start()
    {
        EndDrag(InsDonDestroy.Ins.StageInformList.Count - 1);
        // Each call adds another handler, so Start must stay the only place that subscribes,
        // matched by the single removal in OnDestroy.
        LobbyManager.OnChange += changeThemeInfomeLoanguage;
    }

    /// <summary>
    /// LobbyManager.OnChange is reached through the type, so it outlives this component. Removing
    /// the handler here keeps a later change from calling changeThemeInfomeLoanguage on a destroyed
    /// component whose cards are gone.
    /// </summary>
    private void OnDestroy()
    {
        LobbyManager.OnChange -= changeThemeInfomeLoanguage;
    }

    public void SetDate()
    {
    }

    /// <summary>
    /// Counts tutorial drags in InsCommon.Ins.aScrollTutorial and saves after each counted drag.
    /// Starting from 0, calls raise it to 1, 2 and then 3, and the call that reaches 3 fades and
    /// closes the tutorial. Once the value is above 2 the method returns at once, with no further
    /// count or save.
    /// </summary>
    public void dragTutorial()
    {
        // The early return keeps the close sequence from running more than once and keeps finished
        // users from triggering saves.
        if(InsCommon.Ins.aScrollTutorial > 2)
        {
            return;
        }
        InsCommon.Ins.aScrollTutorial++;
        SaveAndLoadData.InsSaveLoad.saveAll();

        if(InsCommon.Ins.aScrollTutorial > 2)
        {
            // DOFade tweens the block image's alpha to 0 over one second.
            DragTutorialBlockImage.DOFade(0, 1);
            // Stops blocking input right away, without waiting for the fade to finish.
            DragTutorialBlockImage.raycastTarget = false;
            // Started by method name as a string, so renaming closeDragTutorialSet without
            // updating this string leaves the tutorial set active.
            StartCoroutine("closeDragTutorialSet");
        }
        
    }

    /// <summary>
    /// Waits the same one second as the fade before deactivating the tutorial set. WaitForSeconds
    /// counts scaled time, so a time scale of 0 holds the tutorial on screen.
    /// </summary>
    IEnumerator closeDragTutorialSet()
    {
        yield return new WaitForSeconds(1f);
        DragTutorialSet.SetActive(false);
    }

    /// <summary>
    /// Allows moving forward up to page Count, the coming-soon page, and ignores the call at that
    /// page or beyond. With 12 stages, pages 0 to 11 can advance and page 12 cannot.
    /// </summary>
    public void StageScrollUp()
    {
        if (GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage >= (InsDonDestroy.Ins.StageInformList).Count)
        {
            return;
        }
        else
        {
            GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>().NextScreen();
        }
    }

    /// <summary>
    /// Counterpart of StageScrollUp that moves one page back through PreviousScreen on the same
    /// snap component.
    /// </summary>
    public void StageScrollDown()
    {
        // This does nothing on the first page, where there is no page before it.
        if (GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>()._currentPage <= 0)
        {
            return;
        }
        else
        {
            GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>().PreviousScreen();
        }
    }

    /// <summary>
    /// Redraws the unlock state and the saved progress of every card. Progress here comes from
    /// arrays indexed by list position, not from the aIntegrationStageScoreArr lookup by StageIndex
    /// that InitializeStage uses. The values a card shows therefore depend on which of the two
    /// methods last wrote them.
    /// </summary>
    public void refreshStageCard()
    {
        // Of the methods that read StageButtons, this is the only one that tolerates being called
        // before InitializeStage; it then returns without doing anything.
        if(StageButtons != null)
        {
            for(int i = 0; i < StageButtons.Length; i++)
            {
                if (InsCommon.Ins.getStageInfiniteUnLock(InsDonDestroy.Ins.StageInformList[i].StageIndex))
                {
                    StageButtons[i].transform.GetChild(0).GetChild(24).gameObject.SetActive(false);
                    StageButtons[i].transform.GetChild(0).GetChild(25).gameObject.SetActive(false);
                }
                else
                {
                    if (InsCommon.Ins.getStageNowUnLock(InsDonDestroy.Ins.StageInformList[i].StageIndex))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(25).gameObject.SetActive(false);
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(25).gameObject.SetActive(true);
                    }
                }


                // List positions 8 to 11 are skipped here and handled by the four blocks below.
                // Every other position i reads aEasyEachStageMaxPercent, aEasyEachStageMaxCoin and
                // aEasyEachStageMaxCrown at index i, so those arrays must cover every such
                // position. Percent text uses the same scale-by-100 and N0 format as
                // InitializeStage.
                if (i != 8 &&
                    i != 9 &&
                    i != 10 &&
                    i != 11)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(14).GetComponent<Text>().text = (InsNonGameData.Ins.aEasyEachStageMaxPercent[i] * 100).ToString("N0") + "%";
                    StageButtons[i].transform.GetChild(0).GetChild(15).GetComponent<Text>().text = (InsNonGameData.Ins.aEasyEachStageMaxPercent[i] * 100).ToString("N0") + "%"; ;
                    StageButtons[i].transform.GetChild(0).GetChild(16).GetComponent<Text>().text = InsNonGameData.Ins.aEasyEachStageMaxCoin[i].ToString();
                    StageButtons[i].transform.GetChild(0).GetChild(17).GetComponent<Text>().text = InsNonGameData.Ins.aEasyEachStageMaxCoin[i].ToString();
                    // Same crown display as in InitializeStage: with a count of 1 to 3, the first
                    // trio under child 20 shows one child per crown and the second trio shows the
                    // remaining slots. Any other count shows only the second trio.
                    if (InsNonGameData.Ins.aEasyEachStageMaxCrown[i] == 3)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(false);
        
                    }
                    else if (InsNonGameData.Ins.aEasyEachStageMaxCrown[i] == 2)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);

                        
                    }
                    else if (InsNonGameData.Ins.aEasyEachStageMaxCrown[i] == 1)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                }
                
                // Position 8 reads aStageStepOneScoreArr[0] and position 9 reads entry 1 of the
                // same array. Positions 10 and 11 read entries 0 and 1 of aStageStepThirdScoreArr.
                // Each block fills percent, coins and crowns exactly as the general case does.
                if(i == 8)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(14).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepOneScoreArr[0].Percent * 100).ToString("N0") + "%";
                    StageButtons[i].transform.GetChild(0).GetChild(15).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepOneScoreArr[0].Percent * 100).ToString("N0") + "%"; ;
                    StageButtons[i].transform.GetChild(0).GetChild(16).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepOneScoreArr[0].Coin.ToString();
                    StageButtons[i].transform.GetChild(0).GetChild(17).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepOneScoreArr[0].Coin.ToString();
                    if (InsNonGameData.Ins.aStageStepOneScoreArr[0].Crown == 3)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(false);

                    }
                    else if (InsNonGameData.Ins.aStageStepOneScoreArr[0].Crown == 2)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else if (InsNonGameData.Ins.aStageStepOneScoreArr[0].Crown == 1)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                }
                // Position 9 takes its percent, coins and crowns from aStageStepOneScoreArr[1].
                if (i == 9)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(14).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepOneScoreArr[1].Percent * 100).ToString("N0") + "%";
                    StageButtons[i].transform.GetChild(0).GetChild(15).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepOneScoreArr[1].Percent * 100).ToString("N0") + "%"; ;
                    StageButtons[i].transform.GetChild(0).GetChild(16).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepOneScoreArr[1].Coin.ToString();
                    StageButtons[i].transform.GetChild(0).GetChild(17).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepOneScoreArr[1].Coin.ToString();
                    if (InsNonGameData.Ins.aStageStepOneScoreArr[1].Crown == 3)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(false);

                    }
                    else if (InsNonGameData.Ins.aStageStepOneScoreArr[1].Crown == 2)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else if (InsNonGameData.Ins.aStageStepOneScoreArr[1].Crown == 1)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                }
                // Position 10 takes its percent, coins and crowns from aStageStepThirdScoreArr[0].
                if (i == 10)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(14).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepThirdScoreArr[0].Percent * 100).ToString("N0") + "%";
                    StageButtons[i].transform.GetChild(0).GetChild(15).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepThirdScoreArr[0].Percent * 100).ToString("N0") + "%"; ;
                    StageButtons[i].transform.GetChild(0).GetChild(16).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepThirdScoreArr[0].Coin.ToString();
                    StageButtons[i].transform.GetChild(0).GetChild(17).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepThirdScoreArr[0].Coin.ToString();
                    if (InsNonGameData.Ins.aStageStepThirdScoreArr[0].Crown == 3)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(false);

                    }
                    else if (InsNonGameData.Ins.aStageStepThirdScoreArr[0].Crown == 2)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else if (InsNonGameData.Ins.aStageStepThirdScoreArr[0].Crown == 1)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                }
                // Position 11 takes its values from aStageStepThirdScoreArr[1]. Counters,
                // highlight and text are not touched anywhere in this method.
                if (i == 11)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(14).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepThirdScoreArr[1].Percent * 100).ToString("N0") + "%";
                    StageButtons[i].transform.GetChild(0).GetChild(15).GetComponent<Text>().text = (InsNonGameData.Ins.aStageStepThirdScoreArr[1].Percent * 100).ToString("N0") + "%"; ;
                    StageButtons[i].transform.GetChild(0).GetChild(16).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepThirdScoreArr[1].Coin.ToString();
                    StageButtons[i].transform.GetChild(0).GetChild(17).GetComponent<Text>().text = InsNonGameData.Ins.aStageStepThirdScoreArr[1].Coin.ToString();
                    if (InsNonGameData.Ins.aStageStepThirdScoreArr[1].Crown == 3)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(false);

                    }
                    else if (InsNonGameData.Ins.aStageStepThirdScoreArr[1].Crown == 2)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else if (InsNonGameData.Ins.aStageStepThirdScoreArr[1].Crown == 1)
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(3).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(4).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(5).gameObject.SetActive(false);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(6).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(7).gameObject.SetActive(true);
                        StageButtons[i].transform.GetChild(0).GetChild(20).GetChild(8).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reapplies fonts, stage names and difficulty labels to every card for
    /// InsDonDestroy.Ins.SystemLanguage_. It reads them from the LanguageDictionary component on
    /// the scene object named LanguageDic, not from LanguageDictionary.Ins. It loops over
    /// StageButtons, so InitializeStage must have run first. InitializeStage calls it at its end,
    /// and LobbyManager.OnChange calls it later.
    /// </summary>
    public void changeThemeInfomeLoanguage()
    {
        // When no object named LanguageDic exists, the method leaves every card unchanged.
        if(GameObject.Find("LanguageDic") != null)
        {
            GameObject LanguageL_ = GameObject.Find("LanguageDic");
            for(int i = 0; i < StageButtons.Length; i++)
            {
                // Same font rule as after InitializeStage's card loop: NormalFont for languages
                // other than Korean and English, KoreanFont for those two.
                if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(6).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                    StageButtons[i].transform.GetChild(0).GetChild(7).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                    StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(0).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                    StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(1).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                    StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                    StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().font = InsDonDestroy.Ins.NormalFont;
                }
                else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean || InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English)
                {
                    StageButtons[i].transform.GetChild(0).GetChild(6).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                    StageButtons[i].transform.GetChild(0).GetChild(7).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                    StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(0).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                    StageButtons[i].transform.GetChild(0).GetChild(22).GetChild(1).gameObject.GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                    StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                    StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().font = InsDonDestroy.Ins.KoreanFont;
                }

                // Same name lookup as in InitializeStage: the current language's entry at list
                // position i, or the English entry when that key is missing.
                if (LanguageL_.GetComponent<LanguageDictionary>().StageNameDicList[i].ContainsKey((int)InsDonDestroy.Ins.SystemLanguage_))
                {
                    StageButtons[i].transform.GetChild(0).GetChild(6).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().StageNameDicList[i][(int)InsDonDestroy.Ins.SystemLanguage_];
                    StageButtons[i].transform.GetChild(0).GetChild(7).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().StageNameDicList[i][(int)InsDonDestroy.Ins.SystemLanguage_];

                }
                else
                {
                    StageButtons[i].transform.GetChild(0).GetChild(6).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().StageNameDicList[i][(int)SystemLanguage.English];
                    StageButtons[i].transform.GetChild(0).GetChild(7).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().StageNameDicList[i][(int)SystemLanguage.English];
                }

                // Difficulty label found by value search, as in InitializeStage: dictionary 0 if
                // it contains StageLevel_, otherwise dictionary 1, otherwise dictionary 2. The
                // label uses the current language for Korean, English, Spanish, Chinese and
                // Japanese.
                if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean)
                {
                    if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Korean];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Korean];
                    }
                    else if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Korean];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Korean];
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Korean];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Korean];
                    }
                }
                else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English)
                {
                    if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.English];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.English];
                    }
                    else if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.English];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.English];
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.English];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.English];
                    }
                }
                else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Spanish)
                {
                    if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Spanish];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Spanish];
                    }
                    else if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Spanish];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Spanish];
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Spanish];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Spanish];
                    }
                }
                else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Chinese)
                {
                    if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Chinese];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Chinese];
                    }
                    else if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Chinese];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Chinese];
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Chinese];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Chinese];
                    }
                }
                else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Japanese)
                {
                    if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Japanese];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.Japanese];
                    }
                    else if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Japanese];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.Japanese];
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Japanese];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.Japanese];
                    }
                }
                else
                {
                    // Any other language shows the English difficulty label, which matches the
                    // fallback in InitializeStage.
                    if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.English];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[0][(int)SystemLanguage.English];
                    }
                    else if (LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_))
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.English];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[1][(int)SystemLanguage.English];
                    }
                    else
                    {
                        StageButtons[i].transform.GetChild(0).GetChild(24).GetChild(0).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.English];
                        StageButtons[i].transform.GetChild(0).GetChild(9).GetComponent<Text>().text = LanguageL_.GetComponent<LanguageDictionary>().LevelLanguageDicList[2][(int)SystemLanguage.English];
                    }
                }
            }
        }
    }
}
