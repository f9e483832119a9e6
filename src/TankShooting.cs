/*
 * Aims a separate turret transform at a target point, fires pooled BulletTank objects in clips
 * with reload pauses, and plays a randomized sound on every shot. A layer 9 trigger contact
 * supplies the target from a GooooooseMove component and arms an immediate first shot. A layer 8
 * contact marks the tank destroyed, plays a sound and switches on its explosion and smoke objects
 * without removing the tank. Once isDestroyed is set, Update stops before aiming or firing, and
 * any onGooooseDeath event clears the target.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TankShooting : MonoBehaviour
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
    private Transform target;

    [Header("Rotatios")]
    [Space(5)]
    [SerializeField] bool smoothRotation;
    [SerializeField] float rotationSpeed;
    /// <summary>
    /// Only this transform turns toward the target; the tank body keeps its orientation.
    /// </summary>
    [SerializeField] Transform tankTurret;
    public bool lockYAxis = false;

    [Header("Shooting")]
    [Space(5)]
    public int maxBulletCount = 2;
    public float shootDelay = 5f;
    public float reloadTime = 3f;

    private int currentBulletCount = 0;
    private float timer;
    private float reloadTimer;
    private bool isReload = false;
    private bool isRotating = true;

    private ObjectPool<BulletTank> bulletPool;
    [SerializeField] private BulletTank bulletPrefab;
    [SerializeField] private Transform bulletSpawnPoint;
    [SerializeField] private GameObject VFXExplosionPrefab;
    [SerializeField] private GameObject VFXSmokePrefab;
    public bool isShooting = false;
    public bool isDestroyed = false;

    void Awake()
    {
        // Both effect objects start hidden and are shown only by DestroyTank, so they must be
        // assigned before Awake runs.
        VFXExplosionPrefab.gameObject.SetActive(false);
        VFXSmokePrefab.gameObject.SetActive(false);
        audioSource = GetComponent<AudioSource>();

        isRotating = false;
        isShooting = false;
        // Random.Range with ints excludes the upper bound, giving 3 to 9 shots per clip and a
        // reload of 1 or 2 seconds, which replace any Inspector values.
        maxBulletCount = Random.Range(3, 10);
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

        // A destroyed tank keeps its target but no longer turns or fires.
        if (isDestroyed)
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
                // Ending a reload uses up this frame, and firing resumes through the timer branch
                // on the next Update.
                return;
            }
        }
        else
        {
            timer += Time.deltaTime;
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
        Debug.Log($"IsShooting {isShooting}");
        var bullet = bulletPool.GetFreeElement();
        bullet.gameObject.transform.position = bulletSpawnPoint.position;
        // The bullet direction starts at the tank's origin, while the turret aims from its own
        // position, so the two differ when the turret is offset.
        Vector3 direction = target.position - transform.position;
        bullet.transform.rotation = Quaternion.LookRotation(direction);
        isShooting = false;

        currentBulletCount++;
        PlayRandomSound();
       
        // For example, with maxBulletCount 4, the fourth shot resets the counter to 0 and starts a
        // reload of 1 or 2 seconds, during which the fire timer does not advance.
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
            Vector3 direction = (target.position - tankTurret.transform.position);

            if (lockYAxis)
            {
                direction.y = 0; // Обнуляем вертикальную составляющую, если вращаем только по горизонтали                
            }

            // Устанавливаем новое вращение для объекта
            if (direction != Vector3.zero)
            {
                // With lockYAxis on, the turret only turns horizontally; the zero check skips a
                // target on the turret or straight above it.
                tankTurret.transform.LookAt(tankTurret.transform.position + direction);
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
            // Gives 0.7 to 1 times volumeMultiplier, so a multiplier of 1 uses that full range.
            float randomVol = Random.Range(0.7f, 1f) * volumeMultiplier;
            audioSource.volume = randomVol;
        }
        else
        {
            audioSource.volume = volumeMultiplier;
        }

        // Воспроизводим выбранный звук
        audioSource.PlayOneShot (selectedClip);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            // Returning here keeps a destroyed tank from also being retargeted in the same call.
            DestroyTank();
            return;
        }
        if (other.gameObject.layer == 9)
        {
            Transform targetPoint = other.gameObject.GetComponent<GooooooseMove>().GetTargetPoint();
            target = targetPoint;
            isRotating = true;
            isShooting = true;
            Debug.Log($"OnTriggerEnter {other.gameObject.name}");
        }
    }

    private void DestroyTank()
    {
        isDestroyed = true;
        // The destruction sound reuses the shot routine, so it gets the same random clip, pitch
        // and volume.
        PlayRandomSound();
        VFXExplosionPrefab.gameObject.SetActive(true);
        VFXSmokePrefab.gameObject.SetActive(true);
        Debug.Log($"DestroyTank {gameObject.name}");
    }

    void TargetLost(Vector3 pos)
    {
        // The reported position is ignored; any such event clears the target, which stops Update
        // at its first check.
        target = null;
    }

    private void OnEnable()
    {
        EventBus.onGooooseDeath += TargetLost;
    }

    private void OnDisable()
    {
        EventBus.onGooooseDeath -= TargetLost;
    }
    private void CreateVFX(Vector3 position)
    {

    }
}
