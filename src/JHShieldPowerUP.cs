/*
 * Pickup that destroys itself and gives the player a grey-tinted shield.
 */
using UnityEngine;

public class JHShieldPowerUP : JHPowerUpBase
{
    public override void DoEffect()
    {
        base.DoEffect();
        Singleton.Instance.Player.HaveShield = true;
    }
}
