/*
 * Plays the DOTweenAnimation on TargetObject. It plays automatically on Start and on each enable
 * when IsCollisionEvent is false, and on trigger or collision contact with a Player-tagged object
 * when it is true. Every call is skipped while TargetObject is null. rewind, hooked once to
 * Health.OnDie through IsFirst, rewinds the tween.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenTargetTrigger : MonoBehaviour {

    public GameObject TargetObject;

    public bool IsCollisionEvent =false;

    bool IsFirst;
	// Use this for initialization
	void Start () {
        if(!IsCollisionEvent){
            if(TargetObject != null){
                 TargetObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }

    /// <summary>
    /// On the first enable this runs before Start, so automatic mode calls DOPlay twice. OnDestroy
    /// drops the OnDie handler.
    /// </summary>
    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
        if(!IsCollisionEvent){
            if(TargetObject != null){
                 TargetObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }
    void OnDestroy(){
            Health.OnDie -= rewind;
    }
    void OnTriggerEnter (Collider other) {
        if(!IsCollisionEvent){
            return;
        }
		if (other.tag == "Player"){
            if(TargetObject != null){
                 TargetObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
	}
    void OnCollisionEnter (Collision collision) {
        if(!IsCollisionEvent){
            return;
        }
        if(collision.gameObject.tag == "Player"){
            if(TargetObject != null){
                 TargetObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }

    public void rewind(){
        if(TargetObject != null){
            TargetObject.GetComponent<DOTweenAnimation>().DORewind();
        }
    }
}
