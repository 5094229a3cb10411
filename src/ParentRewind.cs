/*
 * On its first enable, records this object's parent, local position and local rotation and applies
 * InitKinematic. On Health.OnDie, rewind rewinds its DOTweenAnimation, restores these values and
 * stops the Rigidbody.
 */
using UnityEngine;
using DG.Tweening;

public class ParentRewind : MonoBehaviour {
    private Vector3 InitTransform;
    private Quaternion InitRotation;
    public bool InitKinematic;
    private Transform InitParent;
    bool IsFirst;

    // Use this for initialization
    void Start () {
	
	}

    void OnEnable(){
        if(!IsFirst){
            Health.OnDie += rewind;
            InitParent = transform.parent;
            InitTransform = transform.localPosition;
            InitRotation = transform.localRotation;
            // The Rigidbody is optional, and without one only the transform state is recorded.
            if(GetComponent<Rigidbody>()!=null){
                GetComponent<Rigidbody>().isKinematic = InitKinematic;
            }
            IsFirst = true;
        }
    }
    void OnDestroy(){
            Health.OnDie -= rewind;
    }
    public void rewind(){
       GetComponent<DOTweenAnimation>().DORewind();
        // The parent is restored first because the local position and rotation set next are
        // relative to it.
        transform.parent = InitParent;
        transform.localPosition = InitTransform;
        transform.localRotation = InitRotation;
        if(GetComponent<Rigidbody>()!=null){
            GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            GetComponent<Rigidbody>().isKinematic = true;
            GetComponent<Rigidbody>().isKinematic = InitKinematic;
        }
    }
}
