/*
 * Pauses the DOTweenAnimation on every object in TargetList when a collider tagged Player enters
 * this trigger.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DoTweenStopTrigger : MonoBehaviour {

    bool IsFirst;
    public List<GameObject> TargetList = new List<GameObject>();
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// IsFirst limits the Health.OnDie subscription to the first enable, and OnDestroy removes it.
    /// The subscribed rewind has an empty body.
    /// </summary>
    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
    }
    void OnDestroy(){
            Health.OnDie -= rewind;
    }
	void OnTriggerEnter (Collider input) {
        if(input.CompareTag("Player")){
            for(int i =0;i<TargetList.Count;i++){
                TargetList[i].GetComponent<DOTweenAnimation>().DOPause();
            }
        }
	}

    public void rewind(){
    }
}
