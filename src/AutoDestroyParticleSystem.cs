/*
 * Destroys its own GameObject once the attached ParticleSystem has no live particles left.
 */
using UnityEngine;

// 파티클소스 하위 파티클이 지나가면 invoke；

public class AutoDestroyParticleSystem : MonoBehaviour
{
    public void Update()
    {
        if (GetComponent<ParticleSystem>() && !GetComponent<ParticleSystem>().IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
