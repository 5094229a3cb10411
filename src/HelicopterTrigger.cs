/*
 * Acts as a one-shot pickup on its parent object. The first time the player enters, it hides the
 * parent's mesh, sets ChargeGround and GimBobJump = 1 on PlayerMove, and plays "Eat". On death,
 * rewind restores the parent's local pose saved at enable and shows the mesh again, which re-arms
 * the pickup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class HelicopterTrigger : MonoBehaviour {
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
        // Reads the parent's local pose, so this component must sit on a child of the object it
        // moves and hides.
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
        //IDLE 리와인드
        this.transform.parent.localPosition = InitTransform;
        this.transform.parent.localRotation = InitRotation;
        IsOneTime = false;
        this.transform.parent.GetComponent<MeshRenderer>().enabled = true;
    }

    void OnTriggerEnter(Collider input)
    {
        if (input.transform.CompareTag("Player"))
        {
            // Repeat entries do nothing until rewind or a re-enable clears IsOneTime.
            if (IsOneTime)
            {
                return;
            }
            IsOneTime = true;

            //IDLE 헬리콥터삭제
            this.transform.parent.GetComponent<MeshRenderer>().enabled = false;

            input.GetComponent<PlayerMove>().ChargeGround = true;
            input.GetComponent<PlayerMove>().GimBobJump = 1;

            //효과음
            AudioController.Play("Eat");
        }
    }
}
