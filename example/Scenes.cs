// The three scenes as the editor would hold them: only the objects and field values that the scripts use.
// Missing art is an empty object; prefabs sit under an inactive "Prefabs" object, so they take no part in frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using NType = Nucleotide.NucleotideType;

public static class Scenes
{
    /// <summary>
    /// The camera at z -10 sees the three selectable spheres at x -4, 0 and 4; each has a radius-1
    /// collider for the hover raycast, and a highlight and a help canvas as children for its
    /// script.
    /// </summary>
    public static void Laboratory()
    {
        Add<Camera>(Make("Main Camera", null, 0, 0, -10));
        GameObject startCanvas = Make("Start Canvas"), mainMenuCanvas = Make("Main Menu Canvas");
        // Each property name of the anonymous object must equal a field name of the component, so
        // the shorthand mainMenuCanvas passes the local under that field's name.
        Add<GameManager>(Make("GameManager"), new { startGameCanvas = startCanvas, mainMenuCanvas });

        Canvas goooseCanvas = Add<Canvas>(Make("Gooose Canvas")), upgradeCanvas = Add<Canvas>(Make("Upgrade Canvas"));
        GameObject dnaSceneCanvas = Make("DNA Scene Canvas");
        // The Canvas components and plain GameObjects must match the field types they go to,
        // because SetValue in Add rejects a value of another type.
        Add<Laboratory>(Make("Laboratory"), new { GoooseCanvas = goooseCanvas, upgradeCanvas, DNASceneCanvas = dnaSceneCanvas });

        var gooose = Sphere(Make("Gooose", null, -4, 0, 0), 1);
        Add<GoooseSelected>(gooose, new { selectedVisual = Make("Gooose Highlight", gooose), GoooseCanvas = goooseCanvas, helpCanvas = Make("Gooose Help Canvas", gooose) });
        var monitor = Sphere(Make("Monitor"), 1);
        Add<MonitorSelected>(monitor, new { monitorSelectedVisual = Make("Monitor Highlight", monitor), upgradeCanvas, helpCanvas = Make("Monitor Help Canvas", monitor) });
        var storage = Sphere(Make("DNA Storage", null, 4, 0, 0), 1);
        Add<DNAStorageSelected>(storage, new { DNASceneCanvas = dnaSceneCanvas, storageSelectedVisual = Make("DNA Storage Highlight", storage), helpCanvas = Make("DNA Storage Help Canvas", storage) });

        // A single settings instance goes to UpdateCanvas and to every icon, so all of them read
        // and change the same object.
        var upgradeSettings = ScriptableObject.CreateInstance<UpgradeSettingsSO>();
        // Each icon is a child of the upgrade canvas with six text children, one for each value it
        // shows.
        GameObject Icon(string name)
        {
            var icon = Make(name, upgradeCanvas.gameObject);
            Add<IconVisualUpdate>(icon, new
            {
                upgradeSettingsSO = upgradeSettings, _level = Text("Level", icon), _redNCount = Text("Red", icon), _blueNCount = Text("Blue", icon),
                _greenNCount = Text("Green", icon), _goldenNCount = Text("Golden", icon), _mutagenCount = Text("Mutagen", icon),
            });
            return icon;
        }
        Add<UpdateCanvas>(upgradeCanvas.gameObject, new
        {
            upgradeSettingsSO = upgradeSettings, energyUpgrade = Icon("Energy Shield Upgrade"), armourUpgrade = Icon("Armour Upgrade"),
            speedUpgrade = Icon("Speed Upgrade"), eyeLaserUpgrade = Icon("Eye Laser Upgrade"),
        });

        // With no fields given, these two keep their scripts' own defaults.
        Add<MiniDNARotation>(Make("Mini DNA", null, 4, 2, 0));
        Add<ToonSoldierLaboratoryRun>(Make("Toon Soldier", null, -7, 0, 2));
    }

    public static void Dna()
    {
        var settings = ScriptableObject.CreateInstance<GameSettingsSO>();
        // PopulateObject sets the settings' members from the JSON file beside the executable;
        // members the file does not name keep their defaults.
        JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameSettingsSO.json")), settings);

        // From the side: the strand runs along Z across the screen.
        Add<Camera>(Make("Main Camera", null, -20, 0, 9.5f)).transform.rotation = Quaternion.Euler(0, 90, 0);
        // Only this parent is inactive; the prefabs under it stay active themselves, and
        // Instantiate copies keep that flag, so a copy placed elsewhere runs while the originals
        // get no messages.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        // Each nucleotide prefab gets its type and a highlight child; Unit runs once per type
        // inside the DNA fields below.
        GameObject Unit(string name, NType type)
        {
            var unit = Sphere(Make(name, prefabs), 0.45f);
            Add<Nucleotide>(unit, new { nType = type, selectedVisual = Make("Highlight", unit) });
            return unit;
        }
        var trayUnit = Sphere(Make("Tray Nucleotide", prefabs), 0.4f);
        Add<LowerBoxNucleotide>(trayUnit, new
        {
            _blueVisual = Make("Blue", trayUnit), _redVisual = Make("Red", trayUnit), _greenVisual = Make("Green", trayUnit), selectedVisual = Make("Highlight", trayUnit),
        });
        // Slots are placed relative to the tray, one unit apart along Z: slot i sits at (0, -3,
        // 7.5 + i).
        var tray = Make("Tray", null, 0, -3, 7.5f);
        var gameplayCanvas = Add<Canvas>(Make("Gameplay Canvas"));
        var endCanvas = Make("End Canvas");

        // The property names, spelling included, are those of DNA's fields; a name that differs by
        // one letter throws MissingFieldException while the scene is built.
        Add<DNA>(Make("DNA"), new
        {
            gameSettingsSO = settings,
            _redNukleotide = Unit("Red Nucleotide", NType.Red), _blueNukleotide = Unit("Blue Nucleotide", NType.Blue), _greenNukleotide = Unit("Green Nucleotide", NType.Green),
            _goldenNukleotide = Unit("Golden Nucleotide", NType.Golden), _brokenNukleotide = Unit("Broken Nucleotide", NType.Broken),
            dnaLenght = 20, dnaMoveSpeed = 5f, dnaRotationSpeed = 45f, shiftSpeed = 1f,
            gameplayUICanvas = gameplayCanvas, fillImage = Add<Image>(Make("Cuts Fill", gameplayCanvas.gameObject)),
            endSceneCanvas = endCanvas, purityText = Text("Purity", endCanvas), stabilityText = Text("Stability", endCanvas), brokenCounText = Text("Broken", endCanvas),
            mutagenCountText = Text("Mutagen", endCanvas), redCountText = Text("Red", endCanvas), blueCountText = Text("Blue", endCanvas),
            greenCountText = Text("Green", endCanvas), goldenCountText = Text("Golden", endCanvas),
            positions = Enumerable.Range(0, 5).Select(i => Make("Tray Slot", tray, 0, 0, i).transform).ToArray(),
            _loverBoxNukleotide = trayUnit,
        });
        Add<Laser>(Make("Laser", null, -10, 4, 9.5f));

        // The burst effects are prefabs under the inactive Prefabs object, one per nucleotide
        // type.
        Add<VFXManagerDNA>(Make("VFXManagerDNA"), new
        {
            redDestroyVFX = Make("Red Burst", prefabs), blueDestroyVFX = Make("Blue Burst", prefabs), greenDestroyVFX = Make("Green Burst", prefabs),
            goldenDestroyVFX = Make("Golden Burst", prefabs), brokenDestroyVFX = Make("Broken Burst", prefabs),
        });
        var sound = Make("RandomSoundPlayer");
        Add<AudioSource>(sound);
        Add<RandomSoundPlayer>(sound, new
        {
            soundNuckeotides = new[] { Clip("hover A"), Clip("hover B") }, _nuckeotidePopSound = new[] { Clip("pop A"), Clip("pop B") },
            ambientSound = Clip("ambient"), boopSound = Clip("boop"),
        });
        Add<RotateVFX>(Make("Strand Glow", null, 0, 0, 9.5f));
    }

    public static void Battle()
    {
        Add<Camera>(Make("Main Camera", null, 0, 10, -20));
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var hud = Make("Battle Canvas");

        // The creature's collider is a solid radius-2 sphere; bullets and the turrets' ranges are
        // triggers, and the engine only reports pairs where at least one side is a trigger.
        var gooose = Sphere(Make("Gooose"), 2);
        // Layer 9 is what Bullet and BulletTank test for in OnTriggerEnter, so only this object
        // stops them.
        gooose.layer = 9;
        Add<Animator>(gooose);
        Add<GooooooseMove>(gooose, new
        {
            targetPoints = new[] { Make("Head Target", gooose, 0, 1.5f, 0).transform, Make("Body Target", gooose, 0, 0.5f, 0).transform },
            goooseBody = Make("Body", gooose), targetImage = Add<Image>(Make("Walk Progress", hud)), targetImage2 = Add<Image>(Make("Gooose Icon", hud)),
        });

        // A trigger of radius 15 around the turret: both get OnTriggerEnter once the creature's
        // centre comes within 15 + 2 = 17 units; from (4, 0, 40) it starts about 40 away.
        var turret = Sphere(Make("Turret", null, 4, 0, 40), 15, true);
        // The bullet prefab is passed as its Bullet component on an inactive small trigger sphere;
        // the muzzle is a child one unit up and one forward of the turret.
        Add<Shooting>(turret, new
        {
            shootSounds = new[] { Clip("turret shot A"), Clip("turret shot B") }, shootDelay = 0.5f,
            bulletPrefab = Add<Bullet>(Sphere(Make("Bullet", prefabs), 0.2f, true)), bulletSpawnPoint = Make("Muzzle", turret, 0, 1, 1).transform,
        });

        // The tank sits farther along Z with the same 17-unit reach; its shells are BulletTank,
        // which also raise the explosion event on a hit.
        var tank = Sphere(Make("Tank", null, -5, 0, 70), 15, true);
        var tankTurret = Make("Tank Turret", tank, 0, 1, 0);
        // Explosion and smoke are children of the tank rather than of Prefabs, so they are active
        // in the scene from the start.
        Add<TankShooting>(tank, new
        {
            shootSounds = new[] { Clip("tank shot") }, tankTurret = tankTurret.transform, shootDelay = 0.5f,
            bulletPrefab = Add<BulletTank>(Sphere(Make("Tank Shell", prefabs), 0.3f, true)), bulletSpawnPoint = Make("Barrel", tankTurret, 0, 0, 1.5f).transform,
            VFXExplosionPrefab = Make("Explosion", tank), VFXSmokePrefab = Make("Smoke", tank),
        });

        var endCanvas = Make("End Canvas");
        Add<RestartBattleScene>(endCanvas);
        // The manager's canvas is the same end canvas that RestartBattleScene sits on.
        Add<VFXManagerBattle>(Make("VFXManagerBattle"), new { tankBulletExplosion = Make("Shell Explosion", prefabs), goooseExplosion = Make("Gooose Explosion", prefabs), canvas = endCanvas });

        var helicopter = Make("Helicopter", null, 10, 15, 50);
        Add<RotorRotation>(helicopter, new { TailRotor = Make("Tail Rotor", helicopter, 0, 0, -4), TopRotor = Make("Top Rotor", helicopter, 0, 1, 0), rotationSpeed = 720f });
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are relative to the parent; for a root
    /// object they are world coordinates.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Adds the component and sets the named fields, whatever their access, as the editor's serializer does.</summary>
    static T Add<T>(GameObject go, object fields = null) where T : Component
    {
        var component = go.AddComponent<T>();
        foreach (var property in fields?.GetType().GetProperties() ?? Array.Empty<PropertyInfo>())
        {
            FieldInfo field = null;
            for (var t = typeof(T); field == null && t != null; t = t.BaseType)
                field = t.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            (field ?? throw new MissingFieldException(typeof(T).Name, property.Name)).SetValue(component, property.GetValue(fields));
        }
        return component;
    }

    /// <summary>
    /// The engine's hover raycast and trigger check both look at this collider; isTrigger decides
    /// whether an overlap with another sphere raises OnTriggerEnter.
    /// </summary>
    static GameObject Sphere(GameObject go, float radius, bool isTrigger = false)
    {
        var collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return go;
    }

    /// <summary>
    /// Each text is a child object carrying only a TextMeshProUGUI, empty until a script sets it.
    /// </summary>
    static TextMeshProUGUI Text(string name, GameObject parent) => Add<TextMeshProUGUI>(Make(name, parent));

    /// <summary>
    /// A clip is only a name; no audio is loaded.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
