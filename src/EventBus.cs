using System;
using UnityEngine;

/// <summary>
/// Static events between scripts that do not reference each other; listeners join in OnEnable and
/// leave in OnDisable.
/// </summary>
public static class EventBus
{
    public static Action<int, Nucleotide.NucleotideType> onNucleotideDestroy;
    public static Action<Vector3, Nucleotide.NucleotideType> onNucleotideDestroyVFX;
    public static Action onMouseEnterNucleotideSound;
    public static Action onBoopSound;
    public static Action onDNAStabilityDecrease;
    public static Action<Vector3> onGooooseDeath;
    public static Action<Vector3> onBulletTankDestroy;
    public static Action<Nucleotide.NucleotideType> onNucleotideGetOut;
}
