/*
 * Checks the game rules the jobs depend on, through the Play helpers: plain objects for resources,
 * selection and pooling, and the loaded DNA scene for cutting. Scene tests start from
 * Dna(RedOnly), so every unit is red and unshaken and positions can be compared exactly; a test
 * then recolours single units to create mismatches. Each host.Run call fails on any "Exception" in
 * the output, and the assembly attribute keeps the tests from running in parallel.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>The rules that the jobs rest on.</summary>
public class RulesTests
{
    [Fact]
    public void SpendResourcesIsAllOrNothing()
    {
        var data = new NucleotidesData();
        data.ReceiveResources(5, 5, 5, 2, 50);
        // Asking for one more of any single resource must fail, and the next assert shows that a
        // failed spend deducts nothing.
        Assert.False(data.SpendResources(6, 5, 5, 2, 50));
        Assert.False(data.SpendResources(5, 5, 5, 2, 51));
        Assert.Equal(new[] { 5, 5, 5, 2, 50 }, new[] { data.currentCount_RED, data.currentCount_BLUE, data.currentCount_GREEN, data.currentCount_GOLDEN, data.currentCount_MUTAGEN });
        Assert.True(data.SpendResources(5, 5, 5, 2, 50));
        Assert.Equal(0, data.currentCount_RED + data.currentCount_BLUE + data.currentCount_GREEN + data.currentCount_GOLDEN + data.currentCount_MUTAGEN);
    }

    [Fact]
    public void SelectorPicksByWeightAndFallsBackToTheLastItem()
    {
        var byWeight = new WeightedRandomSelector<string>();
        byWeight.AddItem("none", 0);
        byWeight.AddItem("all", 1);
        byWeight.AddItem("never", 0);
        // Zero-weight items are never drawn, so over 200 draws only "all" can come out.
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal("all", byWeight.GetRandomItem()));

        var noneReached = new WeightedRandomSelector<string>();
        // With a total weight of -1 no draw lands on an item, so the selector is expected to fall
        // back to the last one added.
        noneReached.AddItem("first", -1);
        noneReached.AddItem("last", 0);
        Assert.Equal("last", noneReached.GetRandomItem());
    }

    [Fact]
    public void MatchingNeighboursOverAWideGapRaiseCutsAndCloseIt()
    {
        var host = Dna(RedOnly);
        // A blue unit 4 mismatches red 6 when 5 is cut, lowering the fill to 2; removing 4
        // afterwards lets red 3 meet red 6 and raises it to 3.
        Unit(4).nType = Nucleotide.NucleotideType.Blue;
        Assert.Contains("SetFill(int currentValue 2)", host.Run(Cut(5)));
        Assert.Contains("SetFill(int currentValue 3)", host.Run(Point(4), "down", "wait 2.1", "up"));
        host.Run("wait 1.2");
        // Both removed places close, so unit 6 ends at z 4 and unit 7 at z 5.
        Assert.Equal(4, Unit(6).transform.localPosition.z, 3);
        Assert.Equal(5, Unit(7).transform.localPosition.z, 3);
    }

    [Fact]
    public void CutsWithinAShiftAreMeasuredAndMovedFromWhereUnitsComeToRest()
    {
        var host = Dna(RedOnly);
        host.Run(Cut(5));
        host.Run("wait 0.3");
        Assert.DoesNotContain("SetFill", host.Run(Cut(6)));
        host.Run("wait 0.3");
        host.Run(Cut(10));
        host.Run("wait 1.2");
        // Ids 5, 6 and 10 are gone, so 7 drops two places to z 5, while 11 and 19 drop three, to z
        // 8 and 16.
        Assert.Equal(new[] { 4f, 5, 6, 7, 8, 16 }, new[] { 4, 7, 8, 9, 11, 19 }.Select(id => MathF.Round(Unit(id).transform.localPosition.z, 3)));
    }

    [Fact]
    public void MismatchesLowerCutsUntilTheStrandShatters()
    {
        var host = Dna(RedOnly);
        string output = "";
        // Each pair is the unit to cut and the expected fill after it; the blue left neighbour
        // lowers the fill by one each time.
        foreach (var (id, cuts) in new[] { (5, 2), (10, 1), (15, 0) })
        {
            Unit(id - 1).nType = Nucleotide.NucleotideType.Blue;
            output = host.Run(Cut(id));
            Assert.Contains($"SetFill(int currentValue {cuts})", output);
            // Right after the cut the right neighbour has not moved yet.
            if (cuts > 0) Assert.Equal(id + 1, Unit(id + 1).transform.localPosition.z, 3);
        }
        // Reaching zero ends the run with this message and shows the end canvas.
        Assert.Contains("DNA is DESTROED", output);
        Assert.True(Active("End Canvas"));
    }

    [Fact]
    public void BrokenUnitsGiveMutagenAndGoldenOnesGolden()
    {
        var host = Dna(RedOnly);
        Unit(5).nType = Nucleotide.NucleotideType.Broken;
        // Holding a broken unit for 2.1 seconds removes it and yields 5 mutagen.
        host.Run(Point(5), "down", "wait 2.1", "up");
        Assert.Equal(5, Data.currentCount_MUTAGEN);

        Unit(19).nType = Nucleotide.NucleotideType.Golden;
        Assert.Contains("LAST NUCLEOTIDE", host.Run(Cut(19)));
        Assert.Equal(1, Data.currentCount_GOLDEN);
    }

    [Fact]
    public void InteriorUnitsAfterEarlierCutsStillGetTheirNeighbourCheck()
    {
        var host = Dna(RedOnly);
        // Cuts an interior unit, expects no end-of-strand messages, and expects unit 19 to slide
        // down one place.
        void CutAndSeeTheEndShift(int id)
        {
            float before = Unit(19).transform.localPosition.z;
            string output = host.Run(Cut(id));
            Assert.DoesNotContain("LAST NUCLEOTIDE", output);
            Assert.DoesNotContain("No valid nucleotide found to the right", output);
            host.Run("wait 1.2");
            Assert.Equal(before - 1, Unit(19).transform.localPosition.z, 3);
        }
        host.Run(Cut(3));
        host.Run("wait 1.2");
        CutAndSeeTheEndShift(18);
        host.Run(Cut(10));
        host.Run("wait 1.2");
        CutAndSeeTheEndShift(17);
        // Despite the earlier shifts, unit 19 is still the strand's last unit.
        Assert.Contains("LAST NUCLEOTIDE", host.Run(Cut(19)));
    }

    [Fact]
    public void PoolReusesFreeElementsAndGrowsOnlyWithAutoExpand()
    {
        Start();
        var container = new GameObject("Container").transform;
        // Two inactive copies are made under the container up front.
        var pool = new ObjectPool<Bullet>(new GameObject("Shell").AddComponent<Bullet>(), 2, container);
        Assert.Equal(2, container.childCount);
        Assert.False(container.GetChild(0).gameObject.activeSelf);

        var first = pool.GetFreeElement();
        var second = pool.GetFreeElement();
        Assert.NotSame(first, second);
        Assert.True(first.gameObject.activeSelf && second.gameObject.activeSelf);
        // Without autoExpand a pool with no inactive element throws.
        Assert.ThrowsAny<Exception>(() => pool.GetFreeElement());

        first.gameObject.SetActive(false);
        Assert.Same(first, pool.GetFreeElement());

        pool.autoExpand = true;
        Assert.NotNull(pool.GetFreeElement());
        // With autoExpand the pool adds a third child instead of throwing.
        Assert.Equal(3, container.childCount);
    }
}
