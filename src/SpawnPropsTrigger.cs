using UnityEngine;

/// <summary>
/// A prop's end line. The player's contact moves the props window on by one prop: spawnProps, or
/// spaceSpawnProps (one more prop kept behind the player) when IsSpaceSpawn is set.
/// </summary>
public class SpawnPropsTrigger : MonoBehaviour {

    public bool IsSpaceSpawn;

    void OnTriggerEnter(Collider input){
        if(input.CompareTag("Player")){
            if(IsSpaceSpawn){
                SpawnManager.Ins.spaceSpawnProps();
            }else{
                SpawnManager.Ins.spawnProps();
            }
        }
    }
}
