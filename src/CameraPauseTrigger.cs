/*
 * When the player enters this trigger, camera following is switched off and a coroutine moves the
 * object named Main Camera toward LockCameraPos. The move is made in SplitAmount equal jumps
 * spaced MovingTime / SplitAmount seconds apart, not as a smooth slide. The coroutine stops early
 * once CameraFollow is enabled again.
 */
using UnityEngine;
using System.Collections;

public class CameraPauseTrigger : MonoBehaviour
{
    public Vector3 LockCameraPos;

    public float MovingTime;
    public float SplitAmount;
    private GameObject Player;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerMove>().mainCam.GetComponent<CameraFollow>().enabled = false;
            Player = other.gameObject;
            // The string must match the coroutine's method name.
            StartCoroutine("moveCameraPosi");
        }
    }

    IEnumerator moveCameraPosi()
    {
        float t = 0;
        // Example: MovingTime 2 and SplitAmount 4 give one jump every 0.5 seconds, and each jump
        // covers a quarter of the gap measured at the start.
        float TmpSplitedMovingTime = MovingTime / SplitAmount; 
        float SpendedTime = 0;
        

        GameObject TmpCamera = GameObject.Find("Main Camera");

        // A zero component means the camera keeps its current value on that axis; the filled value
        // is written into the field and stays for later entries.
        if(LockCameraPos.x == 0 || LockCameraPos.y == 0 || LockCameraPos.z == 0){
            if(LockCameraPos.x == 0)
            {
                LockCameraPos.x = TmpCamera.transform.position.x;
            }

            if(LockCameraPos.y == 0)
            {
                LockCameraPos.y = TmpCamera.transform.position.y;
            }

            if(LockCameraPos.z == 0)
            {
                LockCameraPos.z = TmpCamera.transform.position.z;
            }
        }

        float PosXGap = LockCameraPos.x - TmpCamera.transform.position.x;
        float PosYGap = LockCameraPos.y - TmpCamera.transform.position.y;
        float PosZGap = LockCameraPos.z - TmpCamera.transform.position.z;

        float SplitedPosXGap = PosXGap / SplitAmount;
        float SplitedPosYGap = PosYGap / SplitAmount;
        float SplitedPosZGap = PosZGap / SplitAmount;

        while (MovingTime > SpendedTime)
        {
            if (Player.GetComponent<PlayerMove>().mainCam.GetComponent<CameraFollow>().enabled)
            {
                yield break;
            }

            t += Time.deltaTime;
            
            // At most one jump happens per frame, and leftover time carries over in t.
            if (t >= TmpSplitedMovingTime)
            {
                SpendedTime += TmpSplitedMovingTime;
                t -= TmpSplitedMovingTime;
                TmpCamera.transform.position = new Vector3(TmpCamera.transform.position.x + SplitedPosXGap, 
                TmpCamera.transform.position.y + SplitedPosYGap, TmpCamera.transform.position.z + SplitedPosZGap);
                
            }
            yield return null;
        }
    }
}
