/*
 * Spawns a destruction effect at the given position for each nucleotide-destroy event, picking the
 * prefab by nucleotide type, and listens on the event bus only while enabled.
 */
using UnityEngine;

public class VFXManagerDNA : MonoBehaviour
{
    [SerializeField] private GameObject redDestroyVFX;
    [SerializeField] private GameObject blueDestroyVFX;
    [SerializeField] private GameObject greenDestroyVFX;
    [SerializeField] private GameObject goldenDestroyVFX;
    [SerializeField] private GameObject brokenDestroyVFX;

    /// <summary>
    /// At most one branch matches per call; a type outside these five spawns nothing, and effects
    /// appear unrotated.
    /// </summary>
    private void InstanceVFX(Vector3 position, Nucleotide.NucleotideType nType)
    {
        if (nType == Nucleotide.NucleotideType.Red)
        {
            Instantiate(redDestroyVFX, position, Quaternion.identity);
        }

        if (nType == Nucleotide.NucleotideType.Blue)
        {
            Instantiate(blueDestroyVFX, position, Quaternion.identity);
        }

        if (nType == Nucleotide.NucleotideType.Green)
        {
            Instantiate(greenDestroyVFX, position, Quaternion.identity);
        }

        if (nType == Nucleotide.NucleotideType.Golden)
        {
            Instantiate(goldenDestroyVFX, position, Quaternion.identity);
        }

        if (nType == Nucleotide.NucleotideType.Broken)
        {
            Instantiate(brokenDestroyVFX, position, Quaternion.identity);
        }
    }

    private void OnEnable()
    {
        EventBus.onNucleotideDestroyVFX += InstanceVFX;
    }

    private void OnDisable()
    {
        // Pairs with OnEnable so a disabled manager gets no further events and re-enabling never
        // adds a second handler.
        EventBus.onNucleotideDestroyVFX -= InstanceVFX;
    }
}
