/*
 * Pauses the DOTweenAnimation on each object in TargetList when ColObject itself enters this
 * trigger. The match compares object references, not tags.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DoTweenStopByObject : MonoBehaviour {

    public GameObject ColObject;
    bool IsFirst;
    public List<GameObject> TargetList = new List<GameObject>();
    // Use this for initialization
    void Start () {
    }

    /// <summary>
    /// IsFirst keeps the Health.OnDie subscription to the first enable, and OnDestroy removes it.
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
     if(input.gameObject == ColObject){


            for(int i =0;i<TargetList.Count;i++){
            TargetList[i].GetComponent<DOTweenAnimation>().DOPause();
         }
     }
    }

    public void rewind(){
    }
}
