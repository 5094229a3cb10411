/*
 * Starts swim mode on the player's first entry. It sets PlayerMove.IsSwimJump, hands over the
 * parent object, enables and rewinds the player's SwimBox, plays a sound, and parents the object
 * to the player 1.4 units up. On death, rewind returns the object to the parent saved by
 * DoTweenSwimTrigger and restores the local pose captured at enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class SwimTrigger : MonoBehaviour {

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
        InitTransform = this.transform.parent.localPosition;
        InitRotation = this.transform.parent.localRotation;
        IsOneTime = false;
    }

    private void OnDestroy()
    {
        Health.OnDie -= rewind;
    }

    public void rewind()
    {
        this.transform.parent.parent = this.transform.parent.GetComponent<DoTweenSwimTrigger>().parentSave;
        this.transform.parent.localPosition = InitTransform;
        this.transform.parent.localRotation = InitRotation;
        IsOneTime = false;
    }

    void OnTriggerEnter(Collider input)
    {
        if (input.transform.CompareTag("Player"))
        {
            if (IsOneTime)
            {
                return;
            }
            IsOneTime = true;
            input.GetComponent<PlayerMove>().IsSwimJump = true;
            input.GetComponent<PlayerMove>().SwimObject = this.transform.parent.gameObject;
            // Rewinding the SwimBox's AutoDownSwimBox resets its tween and pose, so its drop can
            // play again for this swim.
            input.GetComponent<PlayerMove>().SwimBox.GetComponent<BoxCollider>().enabled = true;
            input.GetComponent<PlayerMove>().SwimBox.GetComponent<AutoDownSwimBox>().rewind();
            AudioController.Play("Jelly");
            // The offset set next is local, so it is measured in the player's space once the
            // object is reparented.
            this.transform.parent.parent = input.transform;
            this.transform.parent.localPosition = new Vector3(0, 1.4f, 0.005f);
        }
    }
}
