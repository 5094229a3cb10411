using UnityEngine;

/// <summary>
/// A checkpoint: a child of EasyCheckPoint or NormalCheckPoint child 0 (Health.CheckPointObjectSet_),
/// with its marker as child 0 and its revive point as child 1. The player's contact marks it passed,
/// so a death offers a revive here: at the revive point, with the props from RevivePropsIndex and
/// the coins and crowns held now.
/// </summary>
public class CheckPointTrigger : MonoBehaviour {

    /// <summary>
    /// The PropsTop child that the revive restarts at.
    /// </summary>
    public int RevivePropsIndex;

    void OnTriggerEnter(Collider input){
        if(input.CompareTag("Player")){
            Health health = input.GetComponent<Health>();
            health.aIsPassSavePoint = true;
            health.RevivePoint = transform.GetChild(1).gameObject;
            health.aNextCheckPointPosIndex = health.CheckPointObjectSet_.IndexOf(gameObject) + 1;
            health.aRevivePropsIndex = RevivePropsIndex;
            SpawnManager.Ins.setCurrentCheckPointCoinCrown();
            InsNonGameData.Ins.aIsPassedCheckPoint[InsCommon.Ins.aSelectedStageIndex] = true;
        }
    }
}
