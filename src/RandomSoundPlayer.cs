/*
 * Plays short clips with random pitch and volume in reply to event-bus signals. It plays a random
 * hover clip when the pointer enters a nucleotide, a random pop when one is destroyed, and the
 * boop clip on its own event. All three share one AudioSource found or added in Start, and
 * PlayOneShot lets clips overlap. Pitch comes from the minPitch to maxPitch range, and volume
 * comes from volumeMultiplier, optionally scaled down at random.
 */
using UnityEngine;

public class RandomSoundPlayer : MonoBehaviour
{
    [Header("Настройки звуков")]
    [SerializeField] private AudioClip[] soundNuckeotides; // Массив звуков
    [SerializeField] private AudioClip[] _nuckeotidePopSound; // Массив звуков

    [SerializeField] private AudioClip ambientSound;
    
    [SerializeField] private AudioClip boopSound;

    private AudioSource audioSource;

    [Header("Настройки тональности")]
    [SerializeField, Range(0.8f, 1.2f)] private float minPitch = 0.9f; // Мин. тональность
    [SerializeField, Range(0.8f, 1.2f)] private float maxPitch = 1.1f; // Макс. тональность

    [Header("Дополнительные настройки")]
    [SerializeField] private bool randomVolume = true; // Случайная громкость
    [SerializeField, Range(0.5f, 1f)] private float volumeMultiplier = 1f; // Общая громкость

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Adds an AudioSource when none is attached, so the play methods have a source to use.
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }


    public void PlayRandomSound()
    {
        if (soundNuckeotides == null || soundNuckeotides.Length == 0)
        {
            Debug.LogWarning("Список звуков пуст!");
            return;
        }

        // Случайный звук
        int randomSoundIndex = Random.Range(0, soundNuckeotides.Length);
        // The int overload of Random.Range excludes its upper bound, so the index stays inside the
        // array.
        AudioClip randomClip = soundNuckeotides[randomSoundIndex];

        // Случайная тональность
        float randomPitch = Random.Range(minPitch, maxPitch);
        // Float Random.Range includes both ends, so with the defaults the pitch lands between 0.9
        // and 1.1.
        audioSource.pitch = randomPitch;

        // Случайная громкость (опционально)
        if (randomVolume)
        {
            // For example, a volumeMultiplier of 0.8 gives a volume from 0.56 to 0.8.
            float randomVol = Random.Range(0.7f, 1f) * volumeMultiplier;
            audioSource.volume = randomVol;
        }
        else
        {
            audioSource.volume = volumeMultiplier;
        }

        // Воспроизведение
        audioSource.PlayOneShot(randomClip);
    }

    public void PlayRandomSound(float customMinPitch, float customMaxPitch)
    {
        // Можно вызвать с кастомными параметрами через код
        minPitch = Mathf.Clamp(customMinPitch, 0.1f, 3f);
        // The clamped bounds are stored, so every later call uses them too, including boops and
        // pops.
        maxPitch = Mathf.Clamp(customMaxPitch, 0.1f, 3f);
        PlayRandomSound();
    }
    public void BoopSound()
    {
        // A missing boop clip is skipped silently, while the empty clip arrays log a warning.
        if (boopSound == null) return;

        // Случайная тональность
        float randomPitch = Random.Range(minPitch, maxPitch);
        audioSource.pitch = randomPitch;

        // Случайная громкость (опционально)
        if (randomVolume)
        {
            float randomVol = Random.Range(0.7f, 1f) * volumeMultiplier;
            audioSource.volume = randomVol;
        }
        else
        {
            audioSource.volume = volumeMultiplier;
        }

        // Воспроизведение
        audioSource.PlayOneShot(boopSound);
    }
    /// <summary>
    /// The parameters match the onNucleotideDestroy signature so the method can subscribe; the ID
    /// and type do not change which clip plays.
    /// </summary>
    public void NucleotidePop(int i, Nucleotide.NucleotideType t)
    {
        if (_nuckeotidePopSound == null || _nuckeotidePopSound.Length == 0)
        {
            Debug.LogWarning("Список звуков пуст!");
            return;
        }

        // Случайный звук
        int randomSoundIndex = Random.Range(0, _nuckeotidePopSound.Length);
        AudioClip randomClip = _nuckeotidePopSound[randomSoundIndex];

        // Случайная тональность
        float randomPitch = Random.Range(minPitch, maxPitch);
        audioSource.pitch = randomPitch;

        // Случайная громкость (опционально)
        if (randomVolume)
        {
            float randomVol = Random.Range(0.7f, 1f) * volumeMultiplier;
            audioSource.volume = randomVol;
        }
        else
        {
            audioSource.volume = volumeMultiplier;
        }

        // Воспроизведение
        audioSource.PlayOneShot(randomClip);
    }
    private void OnEnable()
    {
        // The parameterless PlayRandomSound overload is the one bound here.
        EventBus.onMouseEnterNucleotideSound += PlayRandomSound;
        EventBus.onNucleotideDestroy += NucleotidePop;
        EventBus.onBoopSound += BoopSound;
    }
    private void OnDisable()
    {
        EventBus.onMouseEnterNucleotideSound -= PlayRandomSound;
        EventBus.onNucleotideDestroy -= NucleotidePop;
        EventBus.onBoopSound -= BoopSound;
    }
}
