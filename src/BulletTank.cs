using UnityEngine;

/// <summary>
/// The tank's bullet: a hit on the creature also raises the explosion event at its position.
/// </summary>
public class BulletTank : Bullet
{
    protected override void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            EventBus.onBulletTankDestroy?.Invoke(transform.position);
        }

        base.OnTriggerEnter(other);
    }
}
