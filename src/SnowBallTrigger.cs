/*
 * On Player contact, moves two of the player's children under the first two children of this
 * object's parent. It then calls fixPlayer(12) and disableShadow, and calls directDie one second
 * later.
 */
using System.Collections;
using UnityEngine;
public class SnowBallTrigger : MonoBehaviour
{
    private void Start()
    {
    }

    private void OnTriggerEnter(Collider input)
    {
        if (input.gameObject.CompareTag("Player"))
        {
            Debug.Log("snow");
            // Child 4 is moved before child 3 so that removing it cannot shift the index of child
            // 3.
            input.gameObject.transform.GetChild(4).transform.parent = base.gameObject.transform.parent.GetChild(0);
            input.gameObject.transform.GetChild(3).transform.parent = base.gameObject.transform.parent.GetChild(1);
            PlayerMove.Ins.fixPlayer(12);
            base.StartCoroutine("SnowDie");
            PlayerMove.Ins.disableShadow();
        }
    }

    private IEnumerator SnowDie()
    {
        yield return new WaitForSeconds(1f);
        PlayerMove.Ins.directDie();
        yield break;
    }
}
