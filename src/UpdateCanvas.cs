/*
 * Drives the upgrade panel. Start fills the four upgrade icons from the upgrade settings asset,
 * and each button handler passes its upgrade's costs to GameManager. Every icon object must carry
 * an IconVisualUpdate. Start runs only once, so showing the panel again after CloseCanvas leaves
 * the icon texts as they were first written.
 */
using TMPro;
using UnityEngine;

public class UpdateCanvas : MonoBehaviour
{
    [SerializeField] private UpgradeSettingsSO upgradeSettingsSO;

    [SerializeField] private GameObject energyUpgrade;
    [SerializeField] private GameObject armourUpgrade;
    [SerializeField] private GameObject speedUpgrade;
    [SerializeField] private GameObject eyeLaserUpgrade;

    void Start()
    {
        // Arguments follow UpdateIconText's order: the level, then the red, blue, green, golden
        // and mutagen costs. Swapping two of them would show the wrong counts without any error.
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
    /// These handlers are wired to panel buttons; each spends its upgrade's base costs through
    /// GameManager, which raises the level only when all of them are met.
    /// </summary>
    public void UpdateEnergyShield()
    {
        Debug.Log("Update Energy Shield");
        // The five base costs shown on the icon are sent in the same colour order, whatever the
        // current level.
        GameManager.Instance.UpgradeShield(upgradeSettingsSO.energyShieldBaseCost_RED, upgradeSettingsSO.energyShieldBaseCost_BLUE, upgradeSettingsSO.energyShieldBaseCost_GREEN, upgradeSettingsSO.energyShieldBaseCost_GOLDEN, upgradeSettingsSO.energyShieldBaseCost_MUTAGEN);
    }
    public void UpgradeArmour()
    {
        Debug.Log("Upgrade Armour");
        // The armour, speed and eye laser handlers repeat this pattern, each with its own group of
        // fields.
        GameManager.Instance.UpgradeArmour(upgradeSettingsSO.armourBaseCost_RED, upgradeSettingsSO.armourBaseCost_BLUE, upgradeSettingsSO.armourBaseCost_GREEN, upgradeSettingsSO.armourBaseCost_GOLDEN, upgradeSettingsSO.armourBaseCost_MUTAGEN);
    }
    public void UpgradeSpeed()
    {
        Debug.Log("Upgrade Speed");
        GameManager.Instance.UpgradeSpeed(upgradeSettingsSO.speedBaseCost_RED, upgradeSettingsSO.speedBaseCost_BLUE, upgradeSettingsSO.speedBaseCost_GREEN, upgradeSettingsSO.speedBaseCost_GOLDEN, upgradeSettingsSO.speedBaseCost_MUTAGEN);
    }
    public void UpgradeEyeLaser()
    {
        Debug.Log("Upgrade Eye Laser");
        // The eye laser button calls GameManager's UpgradeLaser, just as the shield button calls
        // UpgradeShield.
        GameManager.Instance.UpgradeLaser(upgradeSettingsSO.eyeLaserBaseCost_RED, upgradeSettingsSO.eyeLaserBaseCost_BLUE, upgradeSettingsSO.eyeLaserBaseCost_GREEN, upgradeSettingsSO.eyeLaserBaseCost_GOLDEN, upgradeSettingsSO.eyeLaserBaseCost_MUTAGEN);
    }
    public void CloseCanvas()
    {
        // Deactivates the GameObject this component sits on rather than a referenced canvas, so
        // the component must live on the panel it closes.
        gameObject.SetActive(false);
    }
}
