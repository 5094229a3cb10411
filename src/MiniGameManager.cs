using UnityEngine;

/// <summary>
/// The mini-game's start screen and best score. BestScore starts at the saved best and rises with
/// the player's best progress of the run (in percent); MiniGamePlayerMove saves and reports it when
/// the player leaves.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
    public GameObject startSet;
    public float BestScore;

    MiniGamePlayerMove Player;

    void Start()
    {
        BestScore = InsNonGameData.Ins.aMiniGameMode1Score;
    }

    void Update()
    {
        if (Player != null && Player.PreviousBest > BestScore)
        {
            BestScore = Player.PreviousBest;
        }
    }

    /// <summary>
    /// Closes the start screen and sets the player running.
    /// </summary>
    public void startMiniGame()
    {
        startSet.SetActive(false);
        Player = GameObject.Find("Player").GetComponent<MiniGamePlayerMove>();
        Player.PreviousBest = BestScore;
        Player.awakePlayer();
    }
}
