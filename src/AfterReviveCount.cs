using UnityEngine;

/// <summary>
/// The after-revive countdown: AfterReviveCount's child 0, shown by PlayerMove.awakePlayer while the
/// revive popup flag is set. The last frame of its animation calls endCount: the countdown hides and
/// the player runs on from the revive point.
/// </summary>
public class AfterReviveCount : MonoBehaviour {

    public void endCount(){
        gameObject.SetActive(false);
        PlayerMove player = GameObject.Find("Player").GetComponent<PlayerMove>();
        player.aIsPopupReviveSet = false;
        player.awakePlayer();
    }
}
