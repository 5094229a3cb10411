/*
 * Multiplies the entering player's scale by targetSize on each trigger entry, and joins
 * Health.OnDie on the first enable with a rewind that does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class BigSizeTrigger : MonoBehaviour {

    bool IsFirst = false;

    public float targetSize;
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

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Each entry multiplies again: with targetSize 2, scale 1 becomes 2, then 4 on a
            // second entry.
            other.transform.localScale = new Vector3(other.transform.localScale.x*targetSize, other.transform.localScale.y* targetSize, other.transform.localScale.z* targetSize);
        }
    }

    public void rewind()
    {

    }
}
