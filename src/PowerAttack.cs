/*
 * Declares a component whose one public method, ArcherPowerAttack, has an empty body.
 */
using UnityEngine;

public class PowerAttack : MonoBehaviour
{
    public void ArcherPowerAttack()
    {
    }
}
