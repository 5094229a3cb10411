/*
 * Plays a DOTween animation the first time the player collides with this object. On the player's
 * death it rewinds the tween and restores the pose saved at enable. The death handler is
 * subscribed on the first enable only and removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class AutoDownSwimBox : MonoBehaviour {

    private Vector3 InitTransform;
    private Quaternion InitRotation;
    public bool InitKinematic;

    bool IsFirst = false;

    bool IsOneTime = false;
    // Use this for initialization
    void Start () {
	
	}

    private void OnEnable()
    {
        if (!IsFirst)
        {
            Health.OnDie += rewind;
        }
        IsFirst = true;
        // The pose is captured again on every enable, so rewind returns to the pose held at the
        // latest enable.
        InitTransform = this.transform.position;
        InitRotation = this.transform.rotation;
        IsOneTime = false;
    }

    private void OnDestroy()
    {
        Health.OnDie -= rewind;
    }

    public void rewind()
    {
        IsOneTime = false;
        this.GetComponent<DOTweenAnimation>().DORewind();
        transform.position = InitTransform;
        transform.rotation = InitRotation;
    }

    void OnCollisionEnter(Collision input)
    {
        if (input.transform.CompareTag("Player"))
        {
            if (IsOneTime)
            {
                return;
            }
            IsOneTime = true;
            this.GetComponent<DOTweenAnimation>().DOPlay(); 
        }
    }
}
