/*
 * While an object named "Player" is inside the trigger, PlayerMove gets the super-jump flag and
 * the SuperJump force, and PudingText is shown. On exit, the flag clears, the force becomes
 * NomalJump and the text hides.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SuperJumpColision : MonoBehaviour {

    public UnityEngine.UI.Text PudingText;


    public Vector3 SuperJump = new Vector3(0, 50, 0);
    public Vector3 NomalJump = new Vector3(0, 13, 0);

    private void OnTriggerEnter(Collider other)
    {
        // Matches by GameObject name, unlike the other triggers, which compare the tag.
        if (other.gameObject.name == "Player")
        {
            Debug.Log("안들오오냐");
            other.gameObject.GetComponent<PlayerMove>().aIsSuperJump = true;
            other.gameObject.GetComponent<PlayerMove>().aSuperJumpForce = SuperJump;
            PudingText.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            other.gameObject.GetComponent<PlayerMove>().aIsSuperJump = false;
            other.gameObject.GetComponent<PlayerMove>().aSuperJumpForce = NomalJump;
            PudingText.gameObject.SetActive(false);
        }
    }
}
