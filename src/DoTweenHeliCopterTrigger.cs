/*
 * On the player's death, kills the tweens running on this transform; the death handler is
 * subscribed on the first enable and removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class DoTweenHeliCopterTrigger : MonoBehaviour {

    bool IsFirst = false;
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
    }

    private void OnDestroy()
    {
        Health.OnDie -= rewind;
    }

    public void awayHeliCopter()
    {
    }

    public void rewind()
    {
        transform.DOKill();
    }
}
