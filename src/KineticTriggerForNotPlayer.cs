/*
 * Pauses the DOTweenAnimation on an NPC-tagged collider that enters this trigger, when that
 * collider has one. Colliders without it are ignored.
 */
using UnityEngine;

public class KineticTriggerForNotPlayer : MonoBehaviour {
    private Vector3 InitTransform;
    private Quaternion InitRotation;
    public bool InitKinematic;
    private Transform InitParent;
    bool IsFirst;
    // Use this for initialization
    void Start () {
	
	}
    void OnTriggerEnter(Collider other){
        if(other.transform.tag =="NPC"){
            if(other.GetComponent<DG.Tweening.DOTweenAnimation>()!=null){
                other.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
            }
        }
    }

}
