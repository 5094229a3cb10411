/*
 * Sets IsFly on the PlayerMove of any Player-tagged collider that enters this trigger.
 */
using UnityEngine;

public class FlyBox : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    void OnTriggerEnter(Collider input){
        if(input.transform.CompareTag("Player")){
            input.gameObject.GetComponent<PlayerMove>().IsFly = true;
        }
    }
}
