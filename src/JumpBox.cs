/*
 * Calls Jump with the inspector-set JumpPower on the PlayerMove of each Player-tagged collider
 * that enters this trigger.
 */
using UnityEngine;

public class JumpBox : MonoBehaviour {

    public Vector3 JumpPower;

	// Use this for initialization
	void Start () {
	
	}
    void OnTriggerEnter(Collider input){
        if(input.transform.CompareTag("Player")){
            input.gameObject.GetComponent<PlayerMove>().Jump(JumpPower);
        }
    }
}
