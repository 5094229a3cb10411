/*
 * Marks its GameObject to survive scene loads when Start runs; the other public methods, including
 * the game-over one with five int arguments, return without doing anything.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalytics : MonoBehaviour {


	void Start () {
      GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void UnityAnalytics_GameOver(int stageNumber, int useHeart, int useFly, int GameOverNumber, int StageScore)
    {
    }
    public void UnityAnalytics_GameClear()
    {
    }
    public void UnityAnalytics_CharacterUse()
    {
    }

	public void sendEventStageGameOver(int index)
  {
        
    }

  public void sendEventLobby(){
    }

  public void eventtest()
  {
    }
}
