/*
 * Forwards a SmashDownHit call to the assigned BossSpear's SmashReadyStart.
 */
using UnityEngine;

public class SmashDown : MonoBehaviour
{
    public BossSpear _bossSpear;
    public void SmashDownHit()
    {
        _bossSpear.SmashReadyStart();
    }
}
