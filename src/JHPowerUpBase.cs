/*
 * Pickup trigger: a collider tagged player runs DoEffect, which destroys the pickup.
 */
using UnityEngine;

public class JHPowerUpBase : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.CompareTag("player"))
        {
            DoEffect();
        }
    }

    public virtual void DoEffect()
    {
        Destroy(this.gameObject);
    }
}
