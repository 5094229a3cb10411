/*
 * When awaySwim is called, plays the "Jelly" sound, detaches this object and tweens it down to y =
 * -5 over five seconds. On death the tween is killed, and each later enable restores the parent
 * saved at the first enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityEngine.Events;

public class DoTweenSwimTrigger : MonoBehaviour {

    bool IsFirst = false;
    public Transform parentSave;

    private Vector3 InitTransform;
    private Quaternion InitRotation;
    // Use this for initialization
    void Start () {
	
	}

    private void OnEnable()
    {
        if (!IsFirst)
        {
            Health.OnDie += rewind;
        }

        if (!IsFirst)
        {
            // Captured on the first enable only, before awaySwim can detach the object;
            // SwimTrigger.rewind reparents to this saved transform.
            parentSave = this.gameObject.transform.parent.transform;
        }

        if (IsFirst)
        {
            this.transform.parent = parentSave;
        }
        IsFirst = true;
    }

    private void OnDestroy()
    {
        Health.OnDie -= rewind;
    }

    public void awaySwim()
    {
        AudioController.Play("Jelly");
        this.transform.parent = null;
        this.transform.DOMove(new Vector3(transform.position.x, -5, transform.position.z), 5.0f);
    }

    public void rewind()
    {
        transform.DOKill();
    }
}
