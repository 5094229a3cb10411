/*
 * Starts stage StageIndex in rank mode once a nickname has been set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RankCardInformManager : MonoBehaviour {

	public int StageIndex;

	public void startStageWithIndex(){
		// A missing IsSetNickName key reads as 0, so a first-time player sees the nickname panel
		// instead of starting.
		if (PlayerPrefs.GetInt ("IsSetNickName", 0) == 0) {
			if (GameObject.Find ("RankNicknameSetting") != null) {
				GameObject.Find ("RankNicknameSetting").transform.GetChild (0).gameObject.SetActive (true);
			}
			return;
		} 
		InsDonDestroy.Ins.aIsRankMode = true;

		InsDonDestroy.Ins.aSelectedStepIndex = 1;
		InsDonDestroy.Ins.aStageLevel = 2;

		GameObject.Find ("StageManager").GetComponent<StageManager> ().StagePlay (StageIndex);
	}

}
