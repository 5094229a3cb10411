/*
 * Drives a paged quest panel that each enable rebuilds its quest slots from the current stage's
 * quest list and the saved clear states. Each quest in InsNonGameData has a state per stage and
 * index: 0 means not yet met, 1 means met with the reward waiting, and 2 means the reward has been
 * taken. The four alert objects are looked up in OnEnable, so getReward depends on OnEnable having
 * run first. nextPage and prePage show or hide page children and keep nowPage and its label in
 * step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class QuestManager : MonoBehaviour {

	/// <summary>
	/// Zero-based index of the highest page shown. The label shows it plus one, and nextPage and
	/// prePage keep it between 0 and 5.
	/// </summary>
	public int nowPage;
	public Text nowPageText;

	/// <summary>
	/// The four reward alerts, found by name in OnEnable, one for each RewardType handled in
	/// getReward. Their first child is what getReward shows.
	/// </summary>
	public GameObject AlarmSet1;
	public GameObject AlarmSet2;
	public GameObject AlarmSet3;
	public GameObject AlarmSet4;

	/// <summary>
	/// Nullable so the first OnEnable can tell that the start positions have not been saved yet.
	/// </summary>
	private Vector3? saveSet1;
	private Vector3? saveSet2;
	private Vector3? saveSet3;
	private Vector3? saveSet4;

	void Start () {
		
	}

	void OnEnable(){
		AlarmSet1 = GameObject.Find ("GetCoinReward").gameObject;
		AlarmSet2 = GameObject.Find ("GetHeartReward").gameObject;
		AlarmSet3 = GameObject.Find ("GetWingReward").gameObject;
		AlarmSet4 = GameObject.Find ("GetCharacterReward").gameObject;

		// The first child's local position of each alert is saved on the first enable only, and
		// later enables put it back there.
		if (saveSet1 == null) {			
			saveSet1 = AlarmSet1.transform.GetChild (0).transform.localPosition;
			saveSet2 = AlarmSet2.transform.GetChild (0).transform.localPosition;
			saveSet3 = AlarmSet3.transform.GetChild (0).transform.localPosition;
			saveSet4 = AlarmSet4.transform.GetChild (0).transform.localPosition;
		}
		AlarmSet1.transform.GetChild (0).transform.localPosition = saveSet1.Value;
		AlarmSet2.transform.GetChild (0).transform.localPosition = saveSet2.Value;
		AlarmSet3.transform.GetChild (0).transform.localPosition = saveSet3.Value;
		AlarmSet4.transform.GetChild (0).transform.localPosition = saveSet4.Value;
		AlarmSet1.transform.GetChild (0).gameObject.SetActive (false);
		AlarmSet2.transform.GetChild (0).gameObject.SetActive (false);
		AlarmSet3.transform.GetChild (0).gameObject.SetActive (false);
		AlarmSet4.transform.GetChild (0).gameObject.SetActive (false);

		nowPageText.text = (nowPage + 1).ToString ();
		// Stage progress as a percentage; for example, a Stageper of 0.42 gives 42, which is
		// compared with each quest's progress threshold below.
		float progress = PlayerMove.Ins.GetComponent<PlayerMove> ().Stageper * 100f;
		int coinCount = SpawnManager.Ins.CoinNumber;//현재 코인 수
		int crownCount = SpawnManager.Ins.CrownNumber;//현재 크라운 수

		// Quest data and the stage number come from the QuestChecker object, so clear states are
		// read for that stage only.
		QuestCheck aCheck = GameObject.Find("QuestChecker").GetComponent<QuestCheck>();
		int tempStageNumber = aCheck.stageNumber;
		for (int i = 0; i < aCheck.QuestList.Count; i++) {
			// Five quests per page: index 9 maps to page 1, slot 4, and each slot is reached
			// through its page child of this panel.
			int page = i / 5;
			int slot = i % 5;
			Sprite rewardSprite;
			// The last slot of pages 1, 3 and 5 (indices 9, 19 and 29) shows a character, whose
			// sprite is loaded from CharImage by the RewardAmount number.
			if (page == 1 && slot == 4) {
				rewardSprite = Resources.Load ("CharImage/" + aCheck.QuestList [ i ].RewardAmount.ToString(), typeof(Sprite)) as Sprite;
				transform.GetChild (page).GetChild (slot).GetChild (2).GetComponent<Image> ().sprite = rewardSprite;
			} else if (page == 3 && slot == 4) {
				rewardSprite = Resources.Load ("CharImage/" + aCheck.QuestList [i].RewardAmount.ToString(), typeof(Sprite)) as Sprite;
				transform.GetChild (page).GetChild (slot).GetChild (2).GetComponent<Image> ().sprite = rewardSprite;
			} else if (page == 5 && slot == 4) {
				rewardSprite = Resources.Load ("CharImage/" + aCheck.QuestList [i].RewardAmount.ToString(), typeof(Sprite)) as Sprite;
				transform.GetChild (page).GetChild (slot).GetChild (2).GetComponent<Image> ().sprite = rewardSprite;
			}
			// State 2, reward taken: tint both backgrounds, hide the reward image and the text
			// child, and show child 10.
			if (InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [i] == 2) {				
				transform.GetChild (page).GetChild (slot).GetChild (0).GetComponent<Image> ().color = aCheck.questClearColor;
				transform.GetChild (page).GetChild (slot).GetChild (1).GetComponent<Image> ().color = aCheck.questClearColor;
				transform.GetChild (page).GetChild (slot).GetChild (2).GetComponent<Image> ().enabled = false;
				transform.GetChild (page).GetChild (slot).GetChild (9).GetComponent<Text> ().enabled = false;
				transform.GetChild (page).GetChild (slot).GetChild (10).GetComponent<Image> ().enabled = true;
			}
			// State 1, met but not claimed: tint the second background and activate child 11,
			// which getReward deactivates again.
			if (InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [i] == 1) {
				transform.GetChild (page).GetChild (slot).GetChild (1).GetComponent<Image> ().color = aCheck.questClearColor;
				transform.GetChild (page).GetChild (slot).GetChild (11).gameObject.SetActive (true);
			}
		}
		// Runs after the display pass, so a quest newly met here is drawn over its state 0 look.
		for (int i = 0; i < aCheck.QuestList.Count; i++) {
			int page = i / 5;
			int slot = i % 5;
			if (InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [i] == 0) {//0이라면 처음 퀘스트 확인
				// A quest is met only when all three thresholds are reached; a threshold of 0
				// always passes its test.
				if (aCheck.QuestList [i].progress <= progress && aCheck.QuestList [i].coins <= coinCount && aCheck.QuestList [i].crowns <= crownCount) {//해당 퀘스트를 완료한 적이 없고 퀘스트가 만족 돼었다면
					transform.GetChild (page).GetChild (slot).GetChild (1).GetComponent<Image> ().color = aCheck.questClearColor;
					transform.GetChild (page).GetChild (slot).GetChild (11).gameObject.SetActive (true);
					InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [i] = 1;
					// Returning after the first newly met quest means at most one quest moves from
					// 0 to 1 per enable; later ones wait for the next enable.
					return;
				}
			}
		}
	}

	/// <summary>
	/// Pays out quest number input by its RewardType, marks it 2 and redraws its slot the same way
	/// OnEnable draws state 2.
	/// </summary>
	public void getReward(int input){
		int page = input / 5;
		int slot = input % 5;
		QuestCheck aCheck = GameObject.Find("QuestChecker").GetComponent<QuestCheck>();
		int tempStageNumber = aCheck.stageNumber;
		// RewardType 0 to 3 gives coins, hearts, revive goods or a character, each with its own
		// alert. Any other type changes nothing and leaves the state as it was.
		if (aCheck.QuestList [input].RewardType == 0) {
			InsCommon.Ins.changeTotalCoin (aCheck.QuestList [input].RewardAmount);
			AlarmSet1.transform.GetChild (0).gameObject.SetActive (true);
			AlarmSet1.GetComponent<Animator> ().SetTrigger ("Alarm");
			InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [input] = 2;
			AudioController.Play ("NewRecord");
		} else if (aCheck.QuestList [input].RewardType == 1) {
			InsCommon.Ins.changeHeart (aCheck.QuestList [input].RewardAmount);
			AlarmSet2.transform.GetChild (0).gameObject.SetActive (true);
			AlarmSet2.GetComponent<Animator> ().SetTrigger ("Alarm");
			AudioController.Play ("NewRecord");
			InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [input] = 2;
		} else if (aCheck.QuestList [input].RewardType == 2) {
			InsCommon.Ins.changeReviveGoods (aCheck.QuestList [input].RewardAmount);
			AlarmSet3.transform.GetChild (0).gameObject.SetActive (true);
			AlarmSet3.GetComponent<Animator> ().SetTrigger ("Alarm");
			AudioController.Play ("NewRecord");
			InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [input] = 2;
		} else if (aCheck.QuestList [input].RewardType == 3) {
			InsCommon.Ins.changePurchasedCharacter (aCheck.QuestList [input].RewardAmount);
			AlarmSet4.transform.GetChild (0).gameObject.SetActive (true);
			AlarmSet4.GetComponent<Animator> ().SetTrigger ("Alarm");
			AudioController.Play ("NewRecord");
			InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [input] = 2;
		}
		// True only once a branch above has run, or if the quest was already 2, so unknown reward
		// types skip the redraw.
		if (InsNonGameData.Ins.IsStageQuestClear [tempStageNumber] [input] == 2) {
			transform.GetChild (page).GetChild (slot).GetChild (1).GetComponent<Image> ().color = aCheck.questClearColor;
			transform.GetChild (page).GetChild (slot).GetChild (11).gameObject.SetActive (false);
			transform.GetChild (page).GetChild (slot).GetChild (0).GetComponent<Image> ().color = aCheck.questClearColor;
			transform.GetChild (page).GetChild (slot).GetChild (1).GetComponent<Image> ().color = aCheck.questClearColor;
			transform.GetChild (page).GetChild (slot).GetChild (2).GetComponent<Image> ().enabled = false;
			transform.GetChild (page).GetChild (slot).GetChild (9).GetComponent<Text> ().enabled = false;
			transform.GetChild (page).GetChild (slot).GetChild (10).GetComponent<Image> ().enabled = true;
		}
	}

	public void nextPage(){
		// Stops at nowPage 5: from 4, child 5 is activated and the label reads 6.
		if (nowPage > 4)
			return;
		AudioController.Play("Restart");
		// Pages are only turned on going forward, so earlier pages stay active underneath.
		this.transform.GetChild (nowPage + 1).gameObject.SetActive (true);
		nowPage++;
		nowPageText.text = (nowPage + 1).ToString ();
	}
	public void prePage(){
		if (nowPage < 1)
			return;
		AudioController.Play("Restart");
		// Turns off only the current top page; page 0 is never deactivated here.
		this.transform.GetChild (nowPage).gameObject.SetActive (false);
		nowPage--;
		nowPageText.text = (nowPage + 1).ToString ();
	}
}
