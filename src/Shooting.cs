/*
 * Aims this object at a target point and fires pooled bullets at it in clips, with a reload pause
 * between clips and occasional randomized shot sounds. A trigger contact on layer 9 takes the
 * target from a GooooooseMove component and arms an immediate first shot, and contact on layer 8
 * destroys the object. While a target is set, Update turns toward it and then runs either the
 * reload timer or the fire timer. Any EventBus.onGooooseDeath event clears the target, which halts
 * aiming and firing until the next layer 9 contact.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Shooting : MonoBehaviour
{
    [Header("Настройки тональности")]
    [SerializeField][Range(0.8f, 3f)] private float minPitch = 0.9f;  // Минимальная тональность
    [SerializeField][Range(0.8f, 3f)] private float maxPitch = 1.1f; // Максимальная тональность

    [Header("Дополнительные настройки")]
    [SerializeField] private bool randomVolume = true;                // Случайная громкость
    [SerializeField][Range(0.1f, 1f)] private float volumeMultiplier = 1f; // Множитель громкости

    [Header("Sounds")]
    [Space(5)]
    [SerializeField] private AudioClip[] shootSounds;
    private AudioSource audioSource;
    /// <summary>
    /// Update returns early while this is null, so neither the aim nor Shoot reads a missing
    /// target.
    /// </summary>
    private Transform target;

    [Header("Rotatios")]
    [Space(5)]
    [SerializeField] bool smoothRotation;
    [SerializeField] float rotationSpeed;
    public bool lockYAxis = false;

    [Header("Shooting")]
    [Space(5)]
    public int maxBulletCount = 20;
    public float shootDelay = 5f;
    public float reloadTime = 3f;

    private int currentBulletCount = 0;
    private float timer;    
    private float reloadTimer;   
    private bool isReload = false;
    private bool isRotating = true;

    private ObjectPool<Bullet> bulletPool;
    [SerializeField] private Bullet bulletPrefab;
    [SerializeField] private Transform bulletSpawnPoint;
    public bool isShooting = false;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        isRotating = false;
        isShooting = false;
        // The int overload of Random.Range excludes its upper bound, so a clip holds 3 to 9 shots
        // and reloadTime becomes 1 or 2 seconds, replacing any Inspector values.
        maxBulletCount = Random.Range(3,10);
        reloadTime = Random.Range(1, 3);
        currentBulletCount = 0;
        bulletPool = new(bulletPrefab, 10, transform);
        bulletPool.autoExpand = true;
    }
    void Update()
    {
        if (target == null)
        {
           return;
        }

        RotateTowardsTarget();

        if (isReload == true)
        {
            reloadTimer += Time.deltaTime;

            if (reloadTimer >= reloadTime)
            {
                isReload = false;
                reloadTimer = 0;
            }           
        }
        else
        {
            timer += Time.deltaTime;
            // The fire timer only advances outside reloads; with shootDelay 5, a shot fires every
            // 5 seconds of targeted time, on top of the immediate shot armed by OnTriggerEnter.
            if (timer >= shootDelay)
            {
                timer = 0;
                isShooting = true;               
            }

            if (isShooting)
            {
                Shoot();
            }
        }
    }

    private void Shoot()
    {
        var bullet =  bulletPool.GetFreeElement();
        bullet.gameObject.transform.position = bulletSpawnPoint.position;
        // Direction is measured from this object's origin rather than the spawn point, and it
        // keeps its vertical part even when lockYAxis flattens the aim.
        Vector3 direction = target.position - transform.position;
        bullet.transform.rotation = Quaternion.LookRotation(direction);
        isShooting = false;

        currentBulletCount++;

        // Sound plays only on these shot counts; with maxBulletCount 7, the counter runs 1 to 7,
        // so only shots 2 and 6 of each clip are heard.
        if (currentBulletCount == 2 || currentBulletCount == 6 || currentBulletCount == 12 || currentBulletCount == 19)
        {
            PlayRandomSound();
        }

        if (currentBulletCount == maxBulletCount)
        {
            isReload = true;
            currentBulletCount = 0;
        }
    }

    private void RotateTowardsTarget()
    {
        if (target != null)
        {
            // Направление к игроку
            Vector3 direction = (target.position - transform.position);
            
            if (lockYAxis)
            {
                direction.y = 0; // Обнуляем вертикальную составляющую, если вращаем только по горизонтали                
            }
            
            // Устанавливаем новое вращение для объекта
            if (direction != Vector3.zero)
            {
                // Looking at a point offset by the direction turns the object to face the target;
                // the zero check skips a target exactly here, or straight above when lockYAxis is
                // on.
                transform.LookAt(transform.position + direction);
            }
        }
    }

    public void PlayRandomSound()
    {
        if (shootSounds == null || shootSounds.Length == 0)
        {
            Debug.LogWarning("Список звуков пуст!");
            return;
        }

        // Выбираем случайный звук из массива
        int randomIndex = Random.Range(0, shootSounds.Length);
        AudioClip selectedClip = shootSounds[randomIndex];

        // Настройка тональности
        float randomPitch = Random.Range(minPitch, maxPitch);
        audioSource.pitch = randomPitch;

        // Настройка громкости
        if (randomVolume)
        {
            // Volume lands between 0.7 and 1 times the multiplier, for example 0.35 to 0.5 when
            // volumeMultiplier is 0.5.
            float randomVol = Random.Range(0.7f, 1f) * volumeMultiplier;
            audioSource.volume = randomVol;
        }
        else
        {
            audioSource.volume = volumeMultiplier;
        }

        // Воспроизводим выбранный звук
        audioSource.PlayOneShot(selectedClip);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            Destroy(gameObject);
            // Returning here keeps the layer 9 branch from running on an object already scheduled
            // for destruction.
            return;
        }
        if (other.gameObject.layer == 9)
        {
            Transform targetPoint = other.gameObject.GetComponent<GooooooseMove>().GetTargetPoint();
            target = targetPoint;
            isRotating = true;
            isShooting = true;
        }
    }

    void TargetLost(Vector3 pos)
    {
        target = null;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable ties TargetLost to the component's
        // enabled lifetime.
        EventBus.onGooooseDeath += TargetLost;
    }

    private void OnDisable()
    {
        EventBus.onGooooseDeath -= TargetLost;
    }

    private void ReturnBulletToPool()
    {
    }
}
