/*
 * Writes an upgrade's level and its five resource costs into TextMeshPro labels when called.
 * Nothing updates the labels on its own.
 */
using TMPro;
using UnityEngine;

public class IconVisualUpdate : MonoBehaviour
{
    [SerializeField] private UpgradeSettingsSO upgradeSettingsSO;

    [SerializeField] private TextMeshProUGUI _redNCount;
    [SerializeField] private TextMeshProUGUI _blueNCount;
    [SerializeField] private TextMeshProUGUI _greenNCount;
    [SerializeField] private TextMeshProUGUI _goldenNCount;
    [SerializeField] private TextMeshProUGUI _mutagenCount;
    [SerializeField] private TextMeshProUGUI _level;

    void Start()
    {
        
    }

    /// <summary>
    /// Parameters run level, then red, blue, green, golden and mutagen, and callers must match this
    /// order. Level 3 shows as "Lvl 3", and costs show as bare numbers.
    /// </summary>
    public void UpdateIconText(int level, int redNCount, int blueNCount, int greenNCount, int goldenNCount, int mutagenCount)
    {
        _level.text = string.Format("Lvl {0}", level);

        _redNCount.text = string.Format("{0}", redNCount);
        _blueNCount.text = string.Format("{0}", blueNCount);
        _greenNCount.text = string.Format("{0}", greenNCount);
        _goldenNCount.text = string.Format("{0}", goldenNCount);
        _mutagenCount.text = string.Format("{0}", mutagenCount);
    }
}
