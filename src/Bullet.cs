using UnityEngine;

/// <summary>
/// The turret's bullet: it flies forward until it hits the creature (layer 9) or its life time runs
/// out, then goes back to the pool by deactivating.
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField] private float speed = 40f;
    [SerializeField] private float lifeTime = 3f;
    private float lifeTimer;

    private void OnEnable()
    {
        lifeTimer = 0;
    }

    private void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;

        lifeTimer += Time.deltaTime;
        if (lifeTimer >= lifeTime)
        {
            ReturnToPool();
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            ReturnToPool();
        }
    }

    private void ReturnToPool()
    {
        gameObject.SetActive(false);
    }
}
