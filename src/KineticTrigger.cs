/*
 * Logs the tag of every collider that enters. A collider whose name contains SnowBall and that has
 * a Rigidbody is made kinematic, so physics stops moving it. It is then moved to a random spot
 * with each axis between 0 and 1000.
 */
using UnityEngine;

public class KineticTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    void OnTriggerEnter(Collider other){
        Debug.Log(other.transform.tag);
        if(other.transform.name.Contains("SnowBall")){
            Debug.Log("kenictic1");
            if(other.gameObject.GetComponent<Rigidbody>()!=null){
                Debug.Log("kenictic2");
                other.gameObject.GetComponent<Rigidbody>().isKinematic=true;
                other.gameObject.transform.position = new Vector3(Random.RandomRange(0,1000),Random.RandomRange(0,1000),Random.RandomRange(0,1000));
            }
        }
    }
}
