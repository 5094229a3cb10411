/*
 * Applies an impulse to the scene object named Player, using per-axis values set in the inspector,
 * optionally after stopping its current motion.
 */
using UnityEngine;

public class PlayerThrow : MonoBehaviour {

	public float bounceHeightX;
	public float bounceHeightY;
	public float bounceHeightZ;
    public bool IsPreexistenceSpeedZero = false;
    


    /// <summary>
    /// Player and its Rigidbody are looked up by name on every call. Sentinel axes are read before
    /// the optional zeroing, so with IsPreexistenceSpeedZero set and bounceHeightY at -111, a
    /// player falling at -5 is stopped and then given an impulse of -5 on Y, which for a unit mass
    /// restores that fall speed while the other axes take their configured values.
    /// </summary>
    public void doThrow()
	{
        GameObject DownPlayer = GameObject.Find("Player");

        // -111 means "keep the player's current velocity on this axis", read anew on each throw.
        float forceX = bounceHeightX, forceY = bounceHeightY, forceZ = bounceHeightZ;
        if (bounceHeightX == -111)
        {
            forceX = DownPlayer.gameObject.GetComponent<Rigidbody>().velocity.x;
        }
        if (bounceHeightY == -111)
        {
            forceY = DownPlayer.gameObject.GetComponent<Rigidbody>().velocity.y;
        }
        if (bounceHeightZ == -111)
        {            
            forceZ = DownPlayer.gameObject.GetComponent<Rigidbody>().velocity.z;
        }
        if (IsPreexistenceSpeedZero)
        {
            DownPlayer.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }

        DownPlayer.gameObject.GetComponent<Rigidbody>().AddForce(forceX, forceY, forceZ, ForceMode.Impulse);
    }
}
