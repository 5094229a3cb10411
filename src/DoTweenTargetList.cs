/*
 * Plays the DOTweenAnimation of each TargetList object. When IsCollisionEvent is false they play
 * at once on Start and on each enable. When it is true they play once a Player-tagged object
 * touches this one by trigger or by collision. On Health.OnDie, rewind returns every target to its
 * start.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DoTweenTargetList : MonoBehaviour {

    public bool IsCollisionEvent =false;

    bool IsFirst;
    public List<GameObject> TargetList = new List<GameObject>();
	// Use this for initialization
	void Start () {
        if(!IsCollisionEvent){
            for(int i =0;i<TargetList.Count;i++){
                TargetList[i].GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }

    /// <summary>
    /// On the first enable this runs before Start, so in automatic mode DOPlay is called twice at
    /// startup.
    /// </summary>
    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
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
        if(input.transform.tag == "Player"){
            for(int i =0;i<TargetList.Count;i++){
                TargetList[i].GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
	}
    void OnCollisionEnter (Collision collision) {
        if(!IsCollisionEvent){
            return;
        }
        if(collision.transform.tag == "Player"){
            for(int i =0;i<TargetList.Count;i++){
                TargetList[i].GetComponent<DOTweenAnimation>().DOPlay();
            }
        }
    }

    /// <summary>
    /// Each tween is completed and then rewound, so it ends at its start state whatever point it
    /// had reached.
    /// </summary>
    public void rewind(){
        if(TargetList==null){
            return;
        }
        for(int i =0;i<TargetList.Count;i++){
            TargetList[i].GetComponent<DOTweenAnimation>().DOComplete();
            TargetList[i].GetComponent<DOTweenAnimation>().DORewind();
        }
    }
}
