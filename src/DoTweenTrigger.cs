/*
 * Drives the DOTweenAnimation on this same object. It plays on Start and on each enable unless
 * IsCollisionEvent is set. When it is set, Player-tagged collisions or trigger entries play it.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenTrigger : MonoBehaviour {

    public bool IsCollisionEvent =false;

    bool IsFirst;
	// Use this for initialization
	void Start () {
        if(!IsCollisionEvent){
            this.GetComponent<DOTweenAnimation>().DOPlay();
        }
    }
	void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
        if(!IsCollisionEvent){
            this.GetComponent<DOTweenAnimation>().DOPlay();
        }
	}
    /// <summary>
    /// The tween is rewound on disable, as it is on Health.OnDie, so a later enable replays it from
    /// its start.
    /// </summary>
    void OnDisable(){
        rewind();
    }
    void OnDestroy(){
            Health.OnDie -= rewind;
    }
    void OnCollisionEnter (Collision input) {
        if(!IsCollisionEvent){
            return;
        }
        if(input.transform.tag == "Player"){
           this.GetComponent<DOTweenAnimation>().DOPlay();
        }
	}
	void OnTriggerEnter (Collider other) {
        if(!IsCollisionEvent){
            return;
        }
        if(other.tag == "Player"){
            this.GetComponent<DOTweenAnimation>().DOPlay();
        }
	}

    /// <summary>
    /// Needs a DOTweenAnimation on this object, because GetComponent here is used without a null
    /// check.
    /// </summary>
    public void rewind(){
         this.GetComponent<DOTweenAnimation>().DORewind();
    }
}
