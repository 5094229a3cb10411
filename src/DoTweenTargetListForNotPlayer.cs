/*
 * In IsCollisionEvent mode only an NPC-tagged collider entering the trigger sets off the targets,
 * and only once until IsPlay is cleared. IsPlay is cleared by rewind on Health.OnDie or by
 * re-enabling. Without IsCollisionEvent every target plays on Start and on each enable.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DoTweenTargetListForNotPlayer : MonoBehaviour {

    public bool IsCollisionEvent =false;

    bool IsFirst;
    bool IsPlay;
    public List<GameObject> TargetList = new List<GameObject>();
	// Use this for initialization
	void Start () {
        if(!IsCollisionEvent){
            for(int i =0;i<TargetList.Count;i++){
                TargetList[i].GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }

    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
        IsPlay = false;
        if(!IsCollisionEvent){
            for(int i =0;i<TargetList.Count;i++){
                TargetList[i].GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }
    void OnDestroy(){
            Health.OnDie -= rewind;
    }
	void OnTriggerEnter (Collider input) {
        if(!IsCollisionEvent){
            return;
        }
        if(IsPlay){
            return;
        }
        if(input.transform.tag == "NPC"){
            IsPlay = true;
            for(int i =0;i<TargetList.Count;i++){
                // Each target is detached to the scene root before it plays, so later movement of
                // its old parent no longer carries it along.
                TargetList[i].transform.parent = null;
                TargetList[i].GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
	}

    public void rewind(){
        if(TargetList==null){
            return;
        }
        IsPlay = false;
    }
}
