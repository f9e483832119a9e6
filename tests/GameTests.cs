/*
 * Runs the game end to end: each test gets a host from Start, on the laboratory's start menu, or
 * from Dna, in the strand scene, and feeds it commands such as key, button, click, point, hold,
 * release, down, up and wait with seconds. Run carries out its commands in order and returns the
 * text printed meanwhile, so audio, animator and log lines serve as evidence beside scene state
 * read through object names, component fields and the static Data counters.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>One test a job, through the scenes as the host builds them and commands as a user types them.</summary>
public class GameTests
{
    [Fact]
    public void LaboratoryOpensPausedOnTheStartMenuAndTheMenusSwitch()
    {
        var host = Start();
        // Escape on the start menu leaves the game paused there rather than opening the main menu,
        // as it does once play has started.
        host.Run("key Escape");
        Assert.True(GameManager.Instance.isGamePause);
        Assert.True(Active("Start Canvas"));
        Assert.False(Active("Main Menu Canvas"));

        host.Run("button StartGame");
        Assert.False(GameManager.Instance.isGamePause);
        Assert.False(Active("Start Canvas"));

        host.Run("key Escape");
        Assert.True(Active("Main Menu Canvas"));
        Assert.True(GameManager.Instance.isGamePause);
        host.Run("button CloseMainMenu");
        Assert.False(Active("Main Menu Canvas"));
        Assert.False(GameManager.Instance.isGamePause);

        // Commands in one call run in order: Escape reopens the main menu, and its back button
        // returns to the paused start canvas.
        host.Run("key Escape", "button BackToStartGameMenu");
        Assert.False(Active("Main Menu Canvas"));
        Assert.True(Active("Start Canvas"));
        Assert.True(GameManager.Instance.isGamePause);
    }

    [Fact]
    public void NewGameWritesSlotZeroAndReadsItBack()
    {
        Start();
        // Slot zero is a JSON file named 0 in persistentDataPath, already written once Start
        // returns.
        var saved = JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "0")));
        // Ten fields, all zero but miniDNAAvailable at 3; adding a saved field changes this count.
        Assert.Equal(10, saved.Properties().Count());
        Assert.All(saved.Properties(), p => Assert.Equal(p.Name == "miniDNAAvailable" ? 3 : 0, (int)p.Value));
        Assert.Equal(3, Data.miniDNAAvailable);
        Assert.Equal(0, Data.currentCount_MUTAGEN + Data.energyShieldLevel);
    }

    [Fact]
    public void LaboratoryHoverAndClicksOpenThePanelAndTheDnaScene()
    {
        var host = Start();
        host.Run("click Monitor", "point DNA Storage");
        Assert.False(Active("Upgrade Canvas"));
        Assert.False(Active("DNA Storage Highlight"));

        host.Run("button StartGame", "point Monitor");
        Assert.True(Active("Monitor Highlight") && Active("Monitor Help Canvas"));
        host.Run("point DNA Storage");
        Assert.False(Active("Monitor Highlight") || Active("Monitor Help Canvas"));
        Assert.True(Active("DNA Storage Highlight"));

        host.Run("click Monitor");
        // The shield icon's children read its level and then 5, 5, 5, 2 and 50, the very amounts
        // the upgrade test below grants for one level.
        var icon = Engine.All().First(g => g.name == "Energy Shield Upgrade").transform;
        var texts = Enumerable.Range(0, icon.childCount).Select(i => icon.GetChild(i).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.True(Active("Upgrade Canvas"));
        Assert.Equal(new[] { "Lvl 1", "5", "5", "5", "2", "50" }, texts);

        host.Run("button CloseCanvas", "click DNA Storage");
        Assert.NotNull(Object.FindFirstObjectByType<DNA>());
    }

    [Fact]
    public void UpgradeButtonsSpendTheirCostsOnlyWhenAllAreMet()
    {
        var host = Start();
        host.Run("button StartGame", "click Monitor");
        foreach (var (button, level) in new (string, System.Func<int>)[]
        {
            ("UpdateEnergyShield", () => Data.energyShieldLevel), ("UpgradeArmour", () => Data.armourLevel),
            ("UpgradeSpeed", () => Data.speedLevel), ("UpgradeEyeLaser", () => Data.eyeLaserLevel),
        })
        {
            // Each round grants exactly what one level costs; all five counters back at zero
            // proves the full cost is spent.
            GameManager.Instance.ReceiveResources(5, 5, 5, 2, 50);
            host.Run($"button {button}");
            Assert.Equal(1, level());
            Assert.Equal(0, Data.currentCount_RED + Data.currentCount_BLUE + Data.currentCount_GREEN + Data.currentCount_GOLDEN + Data.currentCount_MUTAGEN);
        }

        // One mutagen short: the press changes nothing and the 49 stay unspent.
        GameManager.Instance.ReceiveResources(5, 5, 5, 2, 49);
        host.Run("button UpgradeSpeed");
        Assert.Equal(1, Data.speedLevel);
        Assert.Equal(49, Data.currentCount_MUTAGEN);
    }

    [Fact]
    public void StrandIsBuiltRotatesAndSlidesWithinItsBounds()
    {
        var host = Dna();
        var dna = Object.FindFirstObjectByType<DNA>().transform;
        // Comparing with the full range passes only if every one of the first 20 units sits at z
        // equal to its index, one unit apart.
        Assert.Equal(Enumerable.Range(0, 20), Enumerable.Range(0, 20).Where(i => Unit(i).transform.localPosition.z == i));
        var rotation = dna.rotation;
        host.Run("wait 1");
        Assert.InRange(Quaternion.Angle(rotation, dna.rotation), 40, 50);

        host.Run("hold D", "wait 1");
        Assert.InRange(dna.position.z, -5.1f, -4.9f);
        host.Run("wait 5", "release D");
        // Holding D moves toward negative z at about 5 a second, so five more seconds would pass
        // -9 and the stop shows the lower bound; ten seconds of A likewise stops at 5.
        Assert.Equal(-9, dna.position.z, 3);
        host.Run("hold A", "wait 10", "release A");
        Assert.Equal(5, dna.position.z, 3);
    }

    [Fact]
    public void LaserDrainsTheUnitUnderTheCursorAndRemovesIt()
    {
        var host = Dna(RedOnly);
        host.Run(Point(5), "down");
        Assert.True(Active("Laser"));
        host.Run("wait 1.5");
        Assert.NotNull(Unit(5));
        // Unit 5 survives 1.5 s of laser but not 2.1 s; the pop and the Red Burst come in the step
        // that removes it.
        string output = host.Run("wait 0.6");
        Assert.Null(Unit(5));
        Assert.True(Active("Red Burst(Clone)"));
        Assert.Contains("[audio] pop", output);
        host.Run("up");
        Assert.False(Active("Laser"));
    }

    [Fact]
    public void TrayTakesOneColourAndTurnsFiveIntoAResource()
    {
        var host = Dna(RedOnly);
        foreach (int id in new[] { 2, 5, 8, 11 }) host.Run(Cut(id));
        Assert.Equal(4, Count("Tray Nucleotide(Clone)"));
        Assert.Equal(4, Engine.All().Count(g => g.name == "Red" && g.activeInHierarchy));

        // Units 14 and 17 are retyped directly; cutting a Blue or Broken one into a red tray must
        // leave it in the strand and the tray at four.
        Unit(14).nType = Nucleotide.NucleotideType.Blue;
        Unit(17).nType = Nucleotide.NucleotideType.Broken;
        host.Run(Cut(14));
        Assert.Contains("[audio] boop", host.Run(Cut(17)));
        Assert.NotNull(Unit(14));
        Assert.NotNull(Unit(17));
        Assert.Equal(4, Count("Tray Nucleotide(Clone)"));

        host.Run(Cut(6));
        // The fifth red cut turns the tray into one red resource, checked after one more 0.02 s
        // wait rather than within the cut.
        host.Run("wait 0.02");
        Assert.Equal(0, Count("Tray Nucleotide(Clone)"));
        Assert.Equal(1, Data.currentCount_RED);
    }

    [Fact]
    public void PauseTogglesTheCanvasAndQShattersTheStrand()
    {
        var host = Dna();
        host.Run("key Escape");
        Assert.True(Active("End Canvas"));
        var rotation = Object.FindFirstObjectByType<DNA>().transform.rotation;
        host.Run("wait 0.5");
        // The stub's Quaternion keeps the default struct Equals, so this compares all four fields
        // exactly: any turn during the pause fails.
        Assert.Equal(rotation, Object.FindFirstObjectByType<DNA>().transform.rotation);
        host.Run("key Escape");
        Assert.False(Active("End Canvas"));

        var position = Unit(3).transform.localPosition;
        Assert.Contains("DNA is DESTROED", host.Run("key Q", "wait 0.5"));
        Assert.True(Active("End Canvas"));
        // Vector3 equality allows 1e-5, so unit 3 must move further than that.
        Assert.NotEqual(position, Unit(3).transform.localPosition);

        host.Run("button LoadLaboratoryScene");
        Assert.NotNull(Object.FindFirstObjectByType<Laboratory>());
    }

    [Fact]
    public void CreatureWalksUntilItsTimerThenDiesAndTheBattleEnds()
    {
        var host = Start();
        host.Run("button StartGame", "click Gooose", "wait 10");
        var gooose = Object.FindFirstObjectByType<GooooooseMove>();
        Assert.InRange(gooose.transform.position.z, 99, 102);
        Assert.InRange(gooose.targetImage.fillAmount, 0.8f, 0.9f);

        Assert.DoesNotContain("LaserStrike", host.Run("wait 49.9"));
        // Battle time is now 10 + 49.9 = 59.9 s; waited gains 0.5 for each step without the
        // strike, so the strike lies in the half second after the final waited.
        float waited = 59.9f;
        while (!host.Run("wait 0.5").Contains("[animator] Gooose plays LaserStrike")) waited += 0.5f;
        Assert.InRange(waited, 59.9f, 75);
        Assert.True(Active("Body"));
        Assert.DoesNotContain("Gooose is DEAD", host.Run("wait 6.4"));
        Assert.Contains("Gooose is DEAD", host.Run("wait 0.6"));
        Assert.False(Active("Body"));
        Assert.True(Active("End Canvas"));
        Assert.DoesNotContain("IsShooting", host.Run("wait 0.04", "wait 3"));

        host.Run("button RestartBattle");
        Assert.NotNull(Object.FindFirstObjectByType<Laboratory>());
        host.Run("button StartGame", "click Gooose", "button ReturnToLaboratory");
        Assert.NotNull(Object.FindFirstObjectByType<Laboratory>());
    }

    [Fact]
    public void TurretAndTankFirePooledBurstsAndLayerEightStopsThem()
    {
        var host = Start();
        host.Run("button StartGame", "click Gooose", "wait 3");
        var turret = Object.FindFirstObjectByType<Shooting>().transform;
        var toGooose = Object.FindFirstObjectByType<GooooooseMove>().transform.position - turret.position;
        // A dot above 0.99 means the turret points within about 8 degrees of the Gooose.
        Assert.True(Vector3.Dot(turret.forward, toGooose.normalized) > 0.99f);
        Assert.True(Active("Bullet(Clone)"));

        var tank = Object.FindFirstObjectByType<TankShooting>();
        // Each step waits 0.02 s, the stub's fixed deltaTime, and keeps its index if a shot was
        // printed; ToList runs the 750 waits once, in order, as the lazy Where would rerun the
        // host on each enumeration.
        var shots = Enumerable.Range(0, 750).Where(_ => host.Run("wait 0.02").Contains("IsShooting")).ToList();
        var gaps = shots.Zip(shots.Skip(1), (a, b) => b - a).ToList();
        Assert.True(shots.Count > 10);
        // A gap of 25 steps is 0.5 s between shots, and one of 75 or more is a pause of at least
        // 1.5 s.
        Assert.Contains(25, gaps);
        Assert.Contains(gaps, gap => gap >= 75);
        int Pooled(Transform shooter, string bullet) => Enumerable.Range(0, shooter.childCount).Count(i => shooter.GetChild(i).name == bullet);
        // Ten clones each after more than ten shots: the pools are reused, not grown.
        Assert.Equal(10, Pooled(turret, "Bullet(Clone)"));
        Assert.Equal(10, Pooled(tank.transform, "Tank Shell(Clone)"));
        Assert.True(Active("Shell Explosion(Clone)"));
        var tankTurret = tank.transform.GetChild(0);
        toGooose = Object.FindFirstObjectByType<GooooooseMove>().transform.position - tankTurret.position;
        Assert.True(Vector3.Dot(tankTurret.forward, toGooose.normalized) > 0.99f);

        foreach (var target in new[] { turret.position, tank.transform.position })
        {
            // Each layer 8 object gets the stub's default 0.5 radius sphere at a shooter's
            // position, and the checks follow two 0.02 s frames later.
            var rocket = new GameObject("Rocket") { layer = 8 };
            rocket.transform.position = target;
            rocket.AddComponent<SphereCollider>();
        }
        host.Run("wait 0.04");
        Assert.Null(Object.FindFirstObjectByType<Shooting>());
        Assert.True(tank.isDestroyed);
        Assert.True(Active("Explosion") && Active("Smoke"));
    }
}
