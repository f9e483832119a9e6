/*
 * Holds tuning values in a ScriptableObject asset, created from the editor menu entry declared
 * below. The values are grouped under inspector headers for the goose, DNA counts, nucleotides and
 * levels. The Space attributes only add gaps in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettingsSO", menuName = "Scriptable Objects/GameSettingsSO")]
public class GameSettingsSO : ScriptableObject
{
    [Header("Goooose settings")]
    [Space(5)]
    public float GooooseWalkTime;
    public bool hasLaserStrikeEnable;
    public int laserStrikeLEvel;
    public bool hasWingsStrikeEnable;
    public int wingsStrikeLevel;
    public bool hasSteelArmourEnabled;
    public int steelArmourLevel;

    [Header("DNA settings")]
    [Space(5)]
    public int cutsCountMax;
    public int mutagenCount;
    public int goldenDNACount;
    [Space(5)]
    public int redDNACount;
    public int blueDNACount;
    public int greenDNACount;

    [Header("Nucleotides settings")]
    [Space(5)]
    public float shakeDuration;
    public float shakePower;
    public float shakePowerStep;
    [Space(5)]
    public float broikenNucleotideWeight;
    public float goldenNucleotideWeight;
    public float redNucleotideWeight;
    public float blueNucleotideWeight;
    public float greenNucleotideWeight;
    [Space(5)]
    public int brokenNvalue;
    public int goldenNvalue;

    [Header("Levels settings")]
    [Space(5)]
    public int currentLevel;
    [Space(5)]
    public int level_1_DNALenght;
    public int level_2_DNALenght;
    public int level_3_DNALenght;
    public int level_4_DNALenght;
    public int level_5_DNALenght;
}
