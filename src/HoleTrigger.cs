using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using UnityEngine.Events;

public class HoleTrigger : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    void OnTriggerEnter(Collider input)
    {
        Debug.Log("치즈하이");
        // Turns the parent's box collider into a trigger so the player passes through it. Nothing
        // here turns it back.
        if (input.transform.CompareTag("Player"))
        {
            //부모한테 있는 박스 콜라이더 오프
            this.transform.parent.GetComponent<BoxCollider>().isTrigger = true;
        }
    }
}
