using TMPro;
using UnityEngine;

/// <summary>
/// Upgrade panel: it shows each upgrade's level and base costs from the settings asset.
/// </summary>
public class UpdateCanvas : MonoBehaviour
{
    [SerializeField] private UpgradeSettingsSO upgradeSettingsSO;

    [SerializeField] private GameObject energyUpgrade;
    [SerializeField] private GameObject armourUpgrade;
    [SerializeField] private GameObject speedUpgrade;
    [SerializeField] private GameObject eyeLaserUpgrade;

    void Start()
    {
        // Each upgrade object must carry an IconVisualUpdate, otherwise GetComponent returns null
        // and this call throws.
        energyUpgrade.GetComponent<IconVisualUpdate>().UpdateIconText(
            upgradeSettingsSO.energyShieldLevel, 
            upgradeSettingsSO.energyShieldBaseCost_RED,
            upgradeSettingsSO.energyShieldBaseCost_BLUE,
            upgradeSettingsSO.energyShieldBaseCost_GREEN,
            upgradeSettingsSO.energyShieldBaseCost_GOLDEN,
            upgradeSettingsSO.energyShieldBaseCost_MUTAGEN);

        armourUpgrade.GetComponent<IconVisualUpdate>().UpdateIconText(
            upgradeSettingsSO.armourLevel, 
            upgradeSettingsSO.armourBaseCost_RED, 
            upgradeSettingsSO.armourBaseCost_BLUE, 
            upgradeSettingsSO.armourBaseCost_GREEN, 
            upgradeSettingsSO.armourBaseCost_GOLDEN, 
            upgradeSettingsSO.armourBaseCost_MUTAGEN);

        speedUpgrade.GetComponent<IconVisualUpdate>().UpdateIconText(
            upgradeSettingsSO.speedLevel, 
            upgradeSettingsSO.speedBaseCost_RED, 
            upgradeSettingsSO.speedBaseCost_BLUE, 
            upgradeSettingsSO.speedBaseCost_GREEN, 
            upgradeSettingsSO.speedBaseCost_GOLDEN, 
            upgradeSettingsSO.speedBaseCost_MUTAGEN);

        eyeLaserUpgrade.GetComponent<IconVisualUpdate>().UpdateIconText(
            upgradeSettingsSO.eyeLaserLevel, 
            upgradeSettingsSO.eyeLaserBaseCost_RED, 
            upgradeSettingsSO.eyeLaserBaseCost_BLUE, 
            upgradeSettingsSO.eyeLaserBaseCost_GREEN, 
            upgradeSettingsSO.eyeLaserBaseCost_GOLDEN, 
            upgradeSettingsSO.eyeLaserBaseCost_MUTAGEN);
    }

    /// <summary>
    /// These handlers are meant to be wired to panel buttons; at present each one only logs.
    /// </summary>
    public void UpdateEnergyShield()
    {
        Debug.Log("Update Energy Shield");
    }
    public void UpgradeArmour()
    {
        Debug.Log("Upgrade Armour");
    }
    public void UpgradeSpeed()
    {
        Debug.Log("Upgrade Speed");
    }
    public void UpgradeEyeLaser()
    {
        Debug.Log("Upgrade Eye Laser");
    }
    public void CloseCanvas()
    {
        // This hides only this panel's object; Laboratory enables it again on the next monitor
        // click.
        gameObject.SetActive(false);
    }
}
