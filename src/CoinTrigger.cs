using UnityEngine;

/// <summary>
/// A coin. The player's contact counts it, plays the coin effect at it and hides it; it shows again
/// on Health.OnDie, so the next try can take it again.
/// </summary>
public class CoinTrigger : MonoBehaviour {

    bool IsFirst;

    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
    }
    void OnDestroy(){
            Health.OnDie -= rewind;
    }
    void OnTriggerEnter(Collider input){
        if(input.CompareTag("Player")){
            take();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the coin and plays the coin effect at it.
    /// </summary>
    protected virtual void take(){
        SpawnManager.Ins.plusCoin();
        SpawnManager.Ins.spawnCoinEffect(transform.position);
    }

    public void rewind(){
        gameObject.SetActive(true);
    }
}
