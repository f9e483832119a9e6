using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the host's typed commands, with the save folder in a temporary place.</summary>
static class Play
{
    public static Host Start()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        return new Host();
    }

    /// <summary>The DNA scene, reached from the laboratory; the settings may be changed before its first frame.</summary>
    public static Host Dna(Action<GameSettingsSO> settings = null)
    {
        var host = Start();
        host.Run("button StartGame", "point DNA Storage", "down");
        settings?.Invoke(Field<GameSettingsSO>(Object.FindFirstObjectByType<DNA>(), "gameSettingsSO"));
        host.Run("up", "wait 0.02");
        return host;
    }

    /// <summary>Only red units and no shaking, so positions are exact.</summary>
    public static void RedOnly(GameSettingsSO s)
    {
        s.blueNucleotideWeight = s.greenNucleotideWeight = s.goldenNucleotideWeight = s.broikenNucleotideWeight = 0;
        s.shakePower = s.shakePowerStep = 0;
    }

    public static string Run(this Host host, params string[] lines)
    {
        string output = string.Concat(lines.Select(host.Handle));
        Assert.DoesNotContain("Exception", output);
        return output;
    }

    public static bool Active(string name) => Engine.All().Any(g => g.name == name && g.activeInHierarchy);

    public static int Count(string name) => Engine.All().Count(g => g.name == name && g.activeInHierarchy);

    /// <summary>The strand's unit with that spawn index, or null once it is gone.</summary>
    public static Nucleotide Unit(int id) => Engine.All().Where(g => g.activeInHierarchy)
        .Select(g => g.GetComponent<Nucleotide>()).FirstOrDefault(n => n != null && n.ID == id);

    /// <summary>"point NAME N" for that unit, N counted as `show` lists the objects.</summary>
    public static string Point(int id)
    {
        var unit = Unit(id).gameObject;
        var same = Engine.All().Where(g => g.activeInHierarchy && g.name == unit.name).ToList();
        return $"point {unit.name} {same.IndexOf(unit) + 1}";
    }

    public static string[] Cut(int id) => new[] { Point(id), "key E" };

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public static NucleotidesData Data => GameManager.Instance._nucleotidesData;
}
