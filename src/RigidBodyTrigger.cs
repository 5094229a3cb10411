/*
 * When a Player-tagged collider enters, makes Targer's Rigidbody non-kinematic so physics starts
 * moving it.
 */
using UnityEngine;

public class RigidBodyTrigger : MonoBehaviour {

    public GameObject Targer;

	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter(Collider input){
        if(input.CompareTag("Player")){
            Targer.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
