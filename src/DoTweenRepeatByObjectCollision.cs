/*
 * Plays the DOTweenAnimation on Target each time something with CollObject's tag hits this object,
 * by trigger or by collision. The first hit plays the tween and later hits restart it.
 * Health.OnDie calls rewind, which rewinds the tween and clears the played flag so the next hit
 * plays it again.
 */
using UnityEngine;
using DG.Tweening;


public class DoTweenRepeatByObjectCollision : MonoBehaviour {

    public GameObject CollObject;
    public GameObject Target;
    bool IsFirst;

    private bool IsplayedDoTween;
    /// <summary>
    /// OnEnable runs on every enable, so IsFirst keeps the OnDie subscription to a single one.
    /// OnDestroy removes it.
    /// </summary>
    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
        }
        IsFirst = true;
    }


    void OnTriggerEnter (Collider other) {
        if(other.tag == CollObject.tag){
            if(!IsplayedDoTween){
                Target.GetComponent<DOTweenAnimation>().DOPlay();
                IsplayedDoTween = true;
            }else{
                Target.GetComponent<DOTweenAnimation>().DORestart(false);
                IsplayedDoTween = true;
            }             
        }
    }
    void OnCollisionEnter (Collision collision) {
        if(collision.gameObject.tag == CollObject.tag){
            if(!IsplayedDoTween){
                Target.GetComponent<DOTweenAnimation>().DOPlay();
                IsplayedDoTween = true;
            }else{
                Target.GetComponent<DOTweenAnimation>().DORestart(false);
                IsplayedDoTween = true;
            }
           
        }
    }
   void OnDestroy(){
            Health.OnDie -= rewind;
    }
    public void rewind(){
        Target.GetComponent<DOTweenAnimation>().DORewind();
        IsplayedDoTween = false;
    }
}
