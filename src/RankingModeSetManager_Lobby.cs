/*
 * Builds one ranking-mode card for each entry of InsDonDestroy.Ins.StageInformList under
 * RankModePanel. Each card's numbered child objects are filled with stage colours, names, level
 * text, best percent, coins, crown count and clear state. Start builds the cards before it
 * subscribes to LobbyManager.OnChange, so StageButtons is filled before the event can reach
 * changeThemeInfomeLoanguage. That method rewrites names, descriptions, level text and fonts for
 * the current language, and StageButtons is the state the two methods share. The other public
 * methods open lobby panels and save the ranking nickname, charging coins for each change after
 * the first.
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class RankingModeSetManager_Lobby : MonoBehaviour {

	/// <summary>
	/// Parent for the cards. Each card is attached with worldPositionStays false, so it keeps the
	/// prefab's local layout values under this panel.
	/// </summary>
	public RectTransform RankModePanel;
	public GameObject RankModeCard;
	/// <summary>
	/// Cards made by makeRankmodeCards, indexed by position in StageInformList rather than by sort
	/// order or StageIndex. changeThemeInfomeLoanguage walks this array, and it is null until the
	/// first build.
	/// </summary>
	GameObject[] StageButtons;

	public InputField NicknameInputfield;
	/// <summary>
	/// Shown by submitUserNickName when a paid nickname change is refused because the coins do not
	/// cover it.
	/// </summary>
	public GameObject NotCoinMessage;

	void Start() { 
		makeRankmodeCards (); 
		// Subscribing only after the cards exist means a language change never reaches a null
		// StageButtons array from this component.
		LobbyManager.OnChange += changeThemeInfomeLoanguage;
	}

	void OnDestroy() {
		// The event is reached through the type name and outlives this component. Unsubscribing
		// stops it calling into a destroyed object.
		LobbyManager.OnChange -= changeThemeInfomeLoanguage;
	}

	public void makeRankmodeCards() {
		// This int array is used only for its length, which is the stage count. An empty list
		// makes no cards, and both loops below do nothing.
		int[] StageButtonList = new int[InsDonDestroy.Ins.StageInformList.Count];
		StageButtons = new GameObject[StageButtonList.Length];

		for (int i = 0; i < StageButtonList.Length; i++) {    
			// Each card comes from the RankModeCard prefab. Its first child (GetChild(0)) holds
			// every numbered element used below, so reordering children in the prefab changes what
			// each index points at.
			GameObject NewStageButton = Instantiate (RankModeCard, new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))); //버튼생성
			NewStageButton.transform.SetParent (RankModePanel,false); //스테이지버튼을 배치
			NewStageButton.transform.localScale = new Vector3 (1f,1f,1f);
			NewStageButton.name = "Stage" + i.ToString(); //버튼의 이름을 바꿔줌.

			// The first and last positions in sort order get their own marker child. For example,
			// with 5 stages, sort index 0 turns on child 0, sort index 4 turns on child 1, and
			// indices 1 to 3 turn both off.
			if (InsDonDestroy.Ins.StageInformList [i].StageSortIndex == 0) {
				NewStageButton.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
			} else if (InsDonDestroy.Ins.StageInformList [i].StageSortIndex == StageButtonList.Length-1) {
				NewStageButton.transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (1).gameObject.SetActive (true);
			} else {
				NewStageButton.transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
			}

			// The clear flags are indexed by StageIndex, while the name, description and
			// ThemeDescription lists below are indexed by the loop position i. If a cleared flag
			// is true, children 24 and 25 are hidden; otherwise both are shown.
			if (InsNonGameData.Ins.aEasyEachStageClear [InsDonDestroy.Ins.StageInformList [i].StageIndex] == true) {
				NewStageButton.transform.GetChild (0).GetChild (24).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (25).gameObject.SetActive (false);
			}else{
				NewStageButton.transform.GetChild (0).GetChild (24).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (25).gameObject.SetActive (true);
			}

			//리본컬러를 입혀줌.
			NewStageButton.transform.GetChild (0).GetChild (4).GetComponent<Image> ().color = InsDonDestroy.Ins.StageInformList [i].StageTopBackGround_;
			NewStageButton.transform.GetChild (0).GetChild (5).GetComponent<Image> ().color = InsDonDestroy.Ins.StageInformList [i].StageBottomBackGround_;
			NewStageButton.transform.GetChild (0).GetChild (22).GetComponent<Image> ().color = InsDonDestroy.Ins.StageInformList [i].StageBottomBackGround_;

			// Only Korean gets its own name here, and every other language falls back to English.
			// If the LanguageDic object exists, the call to changeThemeInfomeLoanguage at the end
			// replaces these texts with the current language where available.
			if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean) 
			{
				NewStageButton.transform.GetChild (0).GetChild (6).GetComponent<Text> ().text =
					LanguageDictionary.Ins.StageNameDicList [i] [(int)SystemLanguage.Korean];
				NewStageButton.transform.GetChild (0).GetChild (7).GetComponent<Text> ().text = 
					LanguageDictionary.Ins.StageNameDicList [i] [(int)SystemLanguage.Korean];
			} 
			else 
			{
				NewStageButton.transform.GetChild (0).GetChild (6).GetComponent<Text> ().text = 
				  LanguageDictionary.Ins.StageNameDicList [i] [ (int)SystemLanguage.English];
				NewStageButton.transform.GetChild (0).GetChild (7).GetComponent<Text> ().text = 
				  LanguageDictionary.Ins.StageNameDicList [i] [ (int)SystemLanguage.English];
			}
			NewStageButton.transform.GetChild (0).GetChild (8).GetComponent<Image> ().sprite = InsDonDestroy.Ins.StageInformList [i].StagePreview_;


			// The level text is found by asking which of the three level dictionaries holds the
			// stage's StageLevel_ as a value. Dictionaries 0 and 1 are tested by value; if neither
			// matches, dictionary 2 is used without a value test. Inside the chosen one, the
			// current language key is used if present, else English.
			if (LanguageDictionary.Ins.LevelLanguageDicList [0].ContainsValue (InsDonDestroy.Ins.StageInformList [i].StageLevel_)) {
				if (LanguageDictionary.Ins.LevelLanguageDicList [0].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) {
					NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [0] [(int)InsDonDestroy.Ins.SystemLanguage_];
					NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [0] [(int)InsDonDestroy.Ins.SystemLanguage_];
				} else {
					NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [0] [ (int)SystemLanguage.English];
					NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [0] [ (int)SystemLanguage.English];
				}
			} else if (LanguageDictionary.Ins.LevelLanguageDicList [1].ContainsValue (InsDonDestroy.Ins.StageInformList [i].StageLevel_)) {
				if (LanguageDictionary.Ins.LevelLanguageDicList [1].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) {
					NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [1] [(int)InsDonDestroy.Ins.SystemLanguage_];
					NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [1] [(int)InsDonDestroy.Ins.SystemLanguage_];
				} else {
					NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [1] [ (int)SystemLanguage.English];
					NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text = 
						LanguageDictionary.Ins.LevelLanguageDicList [1] [ (int)SystemLanguage.English];
				}
			} else if (LanguageDictionary.Ins.LevelLanguageDicList [2].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) 
			{
				NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text = 
					LanguageDictionary.Ins.LevelLanguageDicList [2] [(int)InsDonDestroy.Ins.SystemLanguage_];
				NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text = 
					LanguageDictionary.Ins.LevelLanguageDicList [2] [(int)InsDonDestroy.Ins.SystemLanguage_];
			}
			else
			{
				NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text = 
					LanguageDictionary.Ins.LevelLanguageDicList [2] [ (int)SystemLanguage.English];
				NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text = 
					LanguageDictionary.Ins.LevelLanguageDicList [2] [ (int)SystemLanguage.English];
			}

			// The two conditions are exact complements, so exactly one branch runs. NormalFont is
			// used for any language other than Korean and English, and KoreanFont for those two.
			if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English) {
				NewStageButton.transform.GetChild (0).GetChild (6).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
				NewStageButton.transform.GetChild (0).GetChild (7).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
				NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().font =  InsDonDestroy.Ins.NormalFont;
				NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
			}else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean || InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English) 
			{
				NewStageButton.transform.GetChild (0).GetChild (6).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
				NewStageButton.transform.GetChild (0).GetChild (7).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
				NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().font =  InsDonDestroy.Ins.KoreanFont;
				NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
			}

			// This runs after the lookup above. Both level labels end up with the stage's own
			// StageLevel_ string until changeThemeInfomeLoanguage runs.
			NewStageButton.transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
									InsDonDestroy.Ins.StageInformList [i].StageLevel_;
			NewStageButton.transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
				InsDonDestroy.Ins.StageInformList [i].StageLevel_;

			// The position is shown 1-based: sort index 0 displays "1", sort index 4 displays "5".
			// The same number goes to two labels, 12 and 13.
			NewStageButton.transform.GetChild (0).GetChild (12).GetComponent<Text> ().text =
			                (InsDonDestroy.Ins.StageInformList [i].StageSortIndex + 1).ToString ();
			NewStageButton.transform.GetChild (0).GetChild (13).GetComponent<Text> ().text =
			                (InsDonDestroy.Ins.StageInformList [i].StageSortIndex + 1).ToString ();
	
			// Child 27 holds the StageIndex as text, which can differ from the displayed sort
			// position.
			NewStageButton.transform.GetChild (0).GetChild (27).GetComponent<Text> ().text =
			                InsDonDestroy.Ins.StageInformList [i].StageIndex.ToString ();

			// The stored fraction is scaled and rounded with "N0". For example, 0.756 becomes 75.6
			// and then "76%". The value is fetched twice, once for each of labels 14 and 15.
			NewStageButton.transform.GetChild (0).GetChild (14).GetComponent<Text> ().text =
				(((InsCommon.Ins.getStageMaxPercent (InsDonDestroy.Ins.StageInformList [i].StageIndex))) * 100.0f).ToString ("N0") + "%";
			NewStageButton.transform.GetChild (0).GetChild (15).GetComponent<Text> ().text = 
				(((InsCommon.Ins.getStageMaxPercent (InsDonDestroy.Ins.StageInformList [i].StageIndex))) * 100.0f).ToString ("N0") + "%";
			NewStageButton.transform.GetChild (0).GetChild (16).GetComponent<Text> ().text =
			    InsCommon.Ins.getStageMaxCoin (InsDonDestroy.Ins.StageInformList [i].StageIndex).ToString ();
			NewStageButton.transform.GetChild (0).GetChild (17).GetComponent<Text> ().text =
			    InsCommon.Ins.getStageMaxCoin (InsDonDestroy.Ins.StageInformList [i].StageIndex).ToString ();

			// Children 3 to 5 are filled marks and 6 to 8 are the matching empty marks, paired as
			// 3/6, 4/7 and 5/8. A value of 2 shows 3, 4 and 8. Any value other than 1, 2 or 3,
			// including 0 or negatives, shows all three empty marks.
			if (InsCommon.Ins.getStageMaxCrown (InsDonDestroy.Ins.StageInformList [i].StageIndex) == 3) {
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (3).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (4).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (5).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (6).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (7).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (8).gameObject.SetActive (false);
			} else if (InsCommon.Ins.getStageMaxCrown (InsDonDestroy.Ins.StageInformList [i].StageIndex) == 2) {
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (3).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (4).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (5).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (6).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (7).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (8).gameObject.SetActive (true);
			} else if (InsCommon.Ins.getStageMaxCrown (InsDonDestroy.Ins.StageInformList [i].StageIndex) == 1) {
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (3).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (4).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (5).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (6).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (7).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (8).gameObject.SetActive (true);
			} else {
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (3).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (4).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (5).gameObject.SetActive (false);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (6).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (7).gameObject.SetActive (true);
				NewStageButton.transform.GetChild (0).GetChild (20).GetChild (8).gameObject.SetActive (true);
			}

			// The description is first taken from the language table, with Korean used as is and
			// English for all others. Fonts follow the same Korean/English versus NormalFont split
			// used for the titles.
			if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean) {
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().text =
					LanguageDictionary.Ins.StageDescLanguageDicList [i] [(int)SystemLanguage.Korean];
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().text =  
					LanguageDictionary.Ins.StageDescLanguageDicList [i] [(int)SystemLanguage.Korean];
			} else {
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().text =
					LanguageDictionary.Ins.StageDescLanguageDicList [i] [(int)SystemLanguage.English];
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().text =  
					LanguageDictionary.Ins.StageDescLanguageDicList [i] [(int)SystemLanguage.English];
			}

			if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English) {
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
			}else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean || InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English) {
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
				NewStageButton.transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
			}
			// Both description texts are then replaced by InsDonDestroy.Ins.ThemeDescription at
			// position i. That text stays unless changeThemeInfomeLoanguage finds the LanguageDic
			// object and rewrites it.
			NewStageButton.transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().text =
			InsDonDestroy.Ins.ThemeDescription[i];
			NewStageButton.transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().text =
			InsDonDestroy.Ins.ThemeDescription[i];
			// The card's own component receives the real StageIndex, not the loop position, so
			// actions taken from the card refer to the right stage.
			NewStageButton.GetComponent<RankCardInformManager> ().StageIndex = InsDonDestroy.Ins.StageInformList [i].StageIndex;
            
            //오브젝트 카드 집어 넣기
			StageButtons [i] = NewStageButton;
		}
		// Ordering runs in a separate pass after every card exists, so each StageSortIndex up to
		// Count-1 can refer to an existing sibling position. Cards are moved in list order, one at
		// a time.
		for (int i = 0; i < StageButtons.Length; i++) {
			StageButtons [i].transform.SetSiblingIndex (InsDonDestroy.Ins.StageInformList[i].StageSortIndex);
		}
		// This last pass applies the current language's names, descriptions, level texts and fonts
		// to every card that was just built.
		changeThemeInfomeLoanguage ();
	}//메이크 카드

	/// <summary>
	/// Runs on every LobbyManager.OnChange and at the end of each build. Nothing happens unless an
	/// active object named LanguageDic is found. Texts are read from that object's
	/// LanguageDictionary component, though several key checks read LanguageDictionary.Ins.
	/// </summary>
	public void changeThemeInfomeLoanguage(){
		if (GameObject.Find ("LanguageDic") != null) {
			GameObject temp = GameObject.Find ("LanguageDic");
			Debug.Log ("Theme Title Change");
			for (int i = 0; i < StageButtons.Length; i++) {
				// The key check on the stage-name dictionary decides the language for both the
				// names and the descriptions. If the name table lacks the current language, both
				// fall back to English. The descriptions replace the ThemeDescription text set
				// during the build.
				if (LanguageDictionary.Ins.StageNameDicList [i].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) {
					StageButtons [i].transform.GetChild (0).GetChild (6).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageNameDicList [i] [(int)InsDonDestroy.Ins.SystemLanguage_];
					StageButtons [i].transform.GetChild (0).GetChild (7).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageNameDicList [i] [(int)InsDonDestroy.Ins.SystemLanguage_];

					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageDescLanguageDicList [i] [(int)InsDonDestroy.Ins.SystemLanguage_];
					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageDescLanguageDicList [i] [(int)InsDonDestroy.Ins.SystemLanguage_];
				} else {
					StageButtons [i].transform.GetChild (0).GetChild (6).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageNameDicList [i] [ (int)SystemLanguage.English];
					StageButtons [i].transform.GetChild (0).GetChild (7).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageNameDicList [i] [ (int)SystemLanguage.English];

					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageDescLanguageDicList [i] [ (int)SystemLanguage.English];
					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().StageDescLanguageDicList [i] [ (int)SystemLanguage.English];
				}
					
				// This is the same three-dictionary level lookup as in makeRankmodeCards. It
				// replaces the raw StageLevel_ text the build left on labels 9 and 24(0).
				if (temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [0].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_)) {
					if (LanguageDictionary.Ins.LevelLanguageDicList [0].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) {
						StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [0] [(int)InsDonDestroy.Ins.SystemLanguage_];
						StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [0] [(int)InsDonDestroy.Ins.SystemLanguage_];
					} else {
						StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [0] [ (int)SystemLanguage.English];
						StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [0] [ (int)SystemLanguage.English];
					}
				} else if (temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [1].ContainsValue(InsDonDestroy.Ins.StageInformList[i].StageLevel_)) {
					if (LanguageDictionary.Ins.LevelLanguageDicList [1].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) {
						StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [1] [(int)InsDonDestroy.Ins.SystemLanguage_];
						StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [1] [(int)InsDonDestroy.Ins.SystemLanguage_];
					} else {
						StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [1] [ (int)SystemLanguage.English];
						StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
							temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [1] [ (int)SystemLanguage.English];
					}
				} else if (LanguageDictionary.Ins.LevelLanguageDicList [2].ContainsKey ((int)InsDonDestroy.Ins.SystemLanguage_)) {
					StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [2] [(int)InsDonDestroy.Ins.SystemLanguage_];
					StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [2] [(int)InsDonDestroy.Ins.SystemLanguage_];
				} else {
					StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [2] [ (int)SystemLanguage.English];
					StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().text =
						temp.GetComponent<LanguageDictionary> ().LevelLanguageDicList [2] [ (int)SystemLanguage.English];
				}

				// Unlike the build, this font pass also covers the two description texts, so all
				// six labels share one font per language choice.
				if (InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.Korean && InsDonDestroy.Ins.SystemLanguage_ != SystemLanguage.English) {
					StageButtons [i].transform.GetChild (0).GetChild (6).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
					StageButtons [i].transform.GetChild (0).GetChild (7).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;

					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;

					StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
					StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().font = InsDonDestroy.Ins.NormalFont;
				} else if (InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.Korean || InsDonDestroy.Ins.SystemLanguage_ == SystemLanguage.English) {
					StageButtons [i].transform.GetChild (0).GetChild (6).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
					StageButtons [i].transform.GetChild (0).GetChild (7).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;

					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (0).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
					StageButtons [i].transform.GetChild (0).GetChild (22).GetChild (1).gameObject.GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;

					StageButtons [i].transform.GetChild (0).GetChild (24).GetChild (0).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
					StageButtons [i].transform.GetChild (0).GetChild (9).GetComponent<Text> ().font = InsDonDestroy.Ins.KoreanFont;
				}
			}
		}
	}

	/// <summary>
	/// GameObject.Find only returns active objects, so "RankTip" itself must stay active while its
	/// first child is the panel that gets switched on.
	/// </summary>
	public void openTiptap(){
		if (GameObject.Find ("RankTip") != null) {
			GameObject.Find ("RankTip").transform.GetChild (0).gameObject.SetActive (true);
		}
	}


	/// <summary>
	/// This follows the same pattern as openTiptap: the active "RankNicknameSetting" root stays
	/// found, and its first child is the nickname panel that gets shown.
	/// </summary>
	public void openNicknameTap(){
		if (GameObject.Find ("RankNicknameSetting") != null) {
			GameObject.Find ("RankNicknameSetting").transform.GetChild (0).gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// The whole method does nothing unless an active RankManager object exists, because the
	/// nickname-change cost is read from it.
	/// </summary>
	public void submitUserNickName(){ //닉네임 전달해주기.
		if (GameObject.Find ("RankManager") != null) {

			// The PlayerPrefs flag marks that a nickname was already set once. Only then is the
			// change charged.
			if (PlayerPrefs.GetInt ("IsSetNickName", 0) == 1) {
				// The cost is passed negated, as a coin delta. If the check fails, the warning is
				// shown and the method returns before the nickname or the flag changes.
				if (!InsCommon.Ins.checkPurchasePossibility (-GameObject.Find ("RankManager").GetComponent<RankManager> ().ChangeNicknameCost)) {
					NotCoinMessage.SetActive (true);
					return;
				} else {
					// Coins are deducted before the name is stored. The lobby character panel is
					// refreshed, when present, so it shows the new total.
					InsCommon.Ins.changeTotalCoin (-GameObject.Find ("RankManager").GetComponent<RankManager> ().ChangeNicknameCost);
					if (GameObject.Find ("CharacterSet") != null) {
						GameObject.Find ("CharacterSet").GetComponent<LobbyCharManager> ().refresh ();
					}
				}
			}

			// This check must come after the charging block. If the flag were set to 1 first, the
			// very first nickname would also be charged. With the flag at 0, the charge is skipped
			// and the flag is then set.
			if (PlayerPrefs.GetInt ("IsSetNickName", 0) == 0) {
				PlayerPrefs.SetInt ("IsSetNickName", 1);
			}
			// The stored nickname is whatever the input field holds, with no length or emptiness
			// check here. The panel is then closed if its root is still found.
			InsNonGameData.Ins.aUserRankNickname = NicknameInputfield.GetComponent<InputField> ().text;
			if (GameObject.Find ("RankNicknameSetting") != null) {
				GameObject.Find ("RankNicknameSetting").transform.GetChild (0).gameObject.SetActive (false);
			}
			// An analytics event is recorded through the Tapjoy SDK with a value of 0, after the
			// nickname is saved.
			Tapjoy.TrackEvent ("RankingModeChangeNickname", 0);
		}
	}
			
}
