using UnityEngine;

/// <summary>
/// Water: the player who falls in dies.
/// </summary>
public class WaterTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider input){
        if(input.CompareTag("Player")){
            input.GetComponent<PlayerMove>().directDie();
        }
    }
}
