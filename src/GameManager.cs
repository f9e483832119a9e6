/*
 * Keeps one shared instance that owns the player's resource counts and upgrade levels and switches
 * between the start menu, the main menu and play. Awake writes and then reads save slot 0 as a
 * JSON file, so _nucleotidesData is ready before other objects' Start methods read it through
 * Instance. Resources come in through ReceiveResources. Upgrades take them out through
 * SpendResources and raise a level only when every amount is covered.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using TMPro;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static GameManager Instance;
    public bool isNewGame = true;
    public bool isStartGameMenu = true;

    public GameObject startGameCanvas;
    public GameObject mainMenuCanvas;

    public bool isGamePause;
    public NucleotidesData _nucleotidesData;

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
        }
        
        // The game opens paused on the start menu with the main menu hidden; StartGame clears both
        // flags.
        isGamePause = true;
        isStartGameMenu = true;
        mainMenuCanvas.gameObject.SetActive(false);
        startGameCanvas.gameObject.SetActive(true);

        // With isNewGame true, slot 0 is overwritten with fresh values before being read back, so
        // the data always passes through the file.
        if (isNewGame)
        {
            // The slot constructor gives a new game its starting values, with three mini DNA.
            NucleotidesData nucleotidesData = new NucleotidesData(0);
            SaveData(nucleotidesData, 0);
            isNewGame = false;
        }

        _nucleotidesData = LoadData(0);
    }

    public void StartGame()
    {
        isGamePause = false;
        isStartGameMenu = false;
        startGameCanvas.gameObject.SetActive(false);
    }

    public void CloseMainMenu()
    {
        isGamePause = false;
        mainMenuCanvas.gameObject.SetActive(false);
    }

    public void OpenMainMenu()
    {
        isGamePause = true;
        mainMenuCanvas.gameObject.SetActive(true);
    }

    public void BackToStartGameMenu()
    {
        isGamePause = true;
        isStartGameMenu = true;
        mainMenuCanvas.gameObject.SetActive(false);
        startGameCanvas.gameObject.SetActive(true);
    }

    public void ExitGame()
    {
        Debug.Log("ExitGame");
        Application.Quit();
    }

    void Start()
    {
       
    }

    /// <summary>
    /// Escape opens the main menu only during play and is ignored on the start menu. It never
    /// closes the menu; CloseMainMenu does that.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isStartGameMenu)
            {
                return;
            }
            OpenMainMenu();
        }
    }

    public void ReceiveResources(int red, int blue, int green, int golden, int mutagen)
    {
      _nucleotidesData.ReceiveResources(red, blue, green, golden, mutagen);
    }

    /// <summary>
    /// Writes indented JSON to a file named after the slot number in persistentDataPath, so slot 0
    /// goes to a file called 0. It is private and only Awake calls it, so later resource changes
    /// stay in memory only.
    /// </summary>
    void SaveData(NucleotidesData saveData, int saveSlot)
    {
        // Сериализация данных в JSON
        string json = JsonConvert.SerializeObject(saveData, Formatting.Indented);

        // Сохранение в файл
        File.WriteAllText(Path.Combine(Application.persistentDataPath, saveSlot.ToString()), json);
    }

    /// <summary>
    /// Every failure path logs a message and returns the parameterless NucleotidesData, whose
    /// values are all 0, including miniDNAAvailable. The failure paths are a missing file, empty
    /// text, a null result and an exception while reading.
    /// </summary>
    NucleotidesData LoadData(int saveSlot)
    {
        string path = Path.Combine(Application.persistentDataPath, saveSlot.ToString());

        // Проверка существования файла сохранения
        if (!File.Exists(path))
        {
            Debug.Log($"Файл сохранения для слота {saveSlot} не найден.");
            return new NucleotidesData();
        }

        try
        {
            // Чтение и десериализация данных
            string json = File.ReadAllText(path);

            if (string.IsNullOrEmpty(json))
            {
                Debug.LogWarning($"Файл сохранения для слота {saveSlot} пустой.");
                return new NucleotidesData();
            }

            // The setters are private; [JsonProperty] on NucleotidesData's properties lets Newtonsoft use them.
            NucleotidesData saveData = JsonConvert.DeserializeObject<NucleotidesData>(json);
            if (saveData == null)
            {
                Debug.LogError($"Ошибка десериализации данных из слота {saveSlot}.");
                return new NucleotidesData();
            }

            return saveData;
        }
        catch (System.Exception ex)
        {
            Debug.LogError($"Ошибка при загрузке данных из слота {saveSlot}: {ex.Message}");
            return new NucleotidesData();
        }
    }

    /// <summary>
    /// Each upgrade is all or nothing. With red 3 and blue 0, a cost of 2 red and 1 blue makes
    /// SpendResources return false, so nothing is spent and the level stays.
    /// </summary>
    public void UpgradeShield(int red, int blue, int green, int golden, int mutagen)
    {
        if (_nucleotidesData.SpendResources(red, blue, green, golden, mutagen))
        {
            _nucleotidesData.ShieldLevelUP();
        }          
    }

    public void UpgradeArmour(int red, int blue, int green, int golden, int mutagen)
    {
        if (_nucleotidesData.SpendResources(red, blue, green, golden, mutagen))
        {
            _nucleotidesData.ArmourLevelUP();
        }
    }

    public void UpgradeSpeed(int red, int blue, int green, int golden, int mutagen)
    {
        if (_nucleotidesData.SpendResources(red, blue, green, golden, mutagen))
        {
            _nucleotidesData.SpeedLevelUP();
        }
    }

    public void UpgradeLaser(int red, int blue, int green, int golden, int mutagen)
    {
        if (_nucleotidesData.SpendResources(red, blue, green, golden, mutagen))
        {
            _nucleotidesData.LaserLevelUP();
        }
    }
}

/// <summary>
/// Outside code can read these counts and levels but can change them only through ReceiveResources,
/// SpendResources and the LevelUP methods.
/// </summary>
[System.Serializable]
public class NucleotidesData
{
    [JsonProperty] public int miniDNAAvailable { get; private set; }
    [JsonProperty] public int currentCount_RED { get; private set; }
    [JsonProperty] public int currentCount_BLUE { get; private set; }
    [JsonProperty] public int currentCount_GREEN { get; private set; }
    [JsonProperty] public int currentCount_GOLDEN { get; private set; }
    [JsonProperty] public int currentCount_MUTAGEN { get; private set; }

    [JsonProperty] public int energyShieldLevel { get; private set; }
    [JsonProperty] public int armourLevel { get; private set; }
    [JsonProperty] public int speedLevel { get; private set; }
    [JsonProperty] public int eyeLaserLevel { get; private set; }

    public NucleotidesData(int saveSlot)
    {
        currentCount_RED = 0;
        currentCount_BLUE = 0;
        currentCount_GREEN = 0;
        currentCount_GOLDEN = 0;
        currentCount_MUTAGEN = 0;

        energyShieldLevel = 0;
        armourLevel = 0;
        speedLevel = 0;
        eyeLaserLevel = 0;

        miniDNAAvailable = 3;
    }

    /// <summary>
    /// Used by LoadData's fallbacks; it leaves every value at 0.
    /// </summary>
    public NucleotidesData()
    {
       
    }

    /// <summary>
    /// Adds without bounds checks, so a negative amount lowers the count.
    /// </summary>
    public void ReceiveResources(int red, int blue, int green, int golden, int mutagen)
    {
        currentCount_RED += red;
        currentCount_BLUE += blue;
        currentCount_GREEN += green;
        currentCount_GOLDEN += golden;
        currentCount_MUTAGEN += mutagen;
    }

    /// <summary>
    /// Checks all five amounts before changing any of them, so a failed purchase changes nothing.
    /// </summary>
    public bool SpendResources(int red, int blue, int green, int golden, int mutagen)
    {
        if(currentCount_RED >= red && currentCount_BLUE >= blue && currentCount_GREEN >= green && currentCount_GOLDEN >= golden && currentCount_MUTAGEN >= mutagen)
        {
            currentCount_RED -= red;
            currentCount_BLUE -= blue;
            currentCount_GREEN -= green;
            currentCount_GOLDEN -= golden;
            currentCount_MUTAGEN -= mutagen;

            return true;
        }

        return false;
    }

    public void ShieldLevelUP()
    {
        energyShieldLevel++;
    }

    public void ArmourLevelUP()
    {
        armourLevel++;
    }

    public void SpeedLevelUP()
    {
        speedLevel++;
    }

    public void LaserLevelUP()
    {
        eyeLaserLevel++;
    }
}
