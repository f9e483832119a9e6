/*
 * Holds the level and the base cost in each resource for four upgrades in an asset created from
 * the editor. The initialisers are only defaults for a new asset, and values edited in the
 * inspector replace them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UpgradeSettingsSO", menuName = "Scriptable Objects/UpgradeSettingsSO")]
public class UpgradeSettingsSO : ScriptableObject
{
    /// <summary>
    /// Every group lists its level, then its _RED, _BLUE, _GREEN, _GOLDEN and _MUTAGEN costs, the
    /// order in which UpdateCanvas passes them on.
    /// </summary>
    [Header("Energy shield")]
    [Space(5)]
    public int energyShieldLevel = 1;
    public int energyShieldBaseCost_RED = 5;
    public int energyShieldBaseCost_BLUE = 5;
    public int energyShieldBaseCost_GREEN = 5;
    public int energyShieldBaseCost_GOLDEN = 2;
    public int energyShieldBaseCost_MUTAGEN = 50;

    [Header("Armour")]
    [Space(5)]
    public int armourLevel = 1;
    public int armourBaseCost_RED = 5;
    public int armourBaseCost_BLUE = 5;
    public int armourBaseCost_GREEN = 5;
    public int armourBaseCost_GOLDEN = 2;
    public int armourBaseCost_MUTAGEN = 50;

    [Header("Speed")]
    [Space(5)]
    public int speedLevel = 1;
    public int speedBaseCost_RED = 5;
    public int speedBaseCost_BLUE = 5;
    public int speedBaseCost_GREEN = 5;
    public int speedBaseCost_GOLDEN = 2;
    public int speedBaseCost_MUTAGEN = 50;

    [Header("Eye Laser")]
    [Space(5)]
    public int eyeLaserLevel = 1;
    public int eyeLaserBaseCost_RED = 5;
    public int eyeLaserBaseCost_BLUE = 5;
    public int eyeLaserBaseCost_GREEN = 5;
    public int eyeLaserBaseCost_GOLDEN = 2;
    public int eyeLaserBaseCost_MUTAGEN = 50;
}
