/*
 * Exercises game rules by driving a fresh game: each test resets state with NewGame, sets tiles or
 * Map and Card fields directly, feeds scripted input through Do, then asserts on the Map, Brush
 * and Card statics. It covers the power cost of painting one tile, weighted card draws, fort cover
 * distance and fort list order, and terrain read from starting tile colours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    /// <summary>
    /// Each row sets Rome's leader and terrain traits plus the target tile's origin, faith, owner,
    /// fort flag and terrain; cost is the expected change in power, so it is negative. Rows
    /// contrast one another: Zealous pays 7 on faith 1 but 11 on faith 0, Tolerant the reverse, and
    /// taking a kingdom 2 tile on terrain 2 costs a Conqueror Flatlander 10 unfortified but a
    /// Peaceful Mountaineer 18 fortified.
    /// </summary>
    [Theory]
    [InlineData("Peaceful", "Hill Dweller", 0, 0, 0, false, 1, -6)]
    [InlineData("Uniter", "Flatlander", 1, 0, 0, false, 0, -4)]
    [InlineData("Divisive", "Mountaineer", 1, 0, 0, false, 0, -12)]
    [InlineData("Conqueror", "Flatlander", 2, 0, 2, false, 2, -10)]
    [InlineData("Peaceful", "Mountaineer", 2, 0, 2, true, 2, -18)]
    [InlineData("Zealous", "Hill Dweller", 0, 1, 0, false, 0, -7)]
    [InlineData("Zealous", "Hill Dweller", 0, 0, 0, false, 0, -11)]
    [InlineData("Tolerant", "Hill Dweller", 0, 1, 0, false, 0, -11)]
    [InlineData("Tolerant", "Hill Dweller", 0, 0, 0, false, 0, -7)]
    [InlineData("Expansionist", "Hill Dweller", 0, 1, 0, false, 0, -8)]
    [InlineData("Isolationist", "Hill Dweller", 0, 0, 0, false, 0, -10)]
    public void EachTileCostsPowerByTheRules(string trait, string terrainTrait, int origin, int faith, int owner, bool fortified, int terrain, float cost)
    {
        NewGame(power: 100);
        Found("Rome", 0, 5, 5);
        Deal("LargeExpand", 5, 5);
        // Traits are overwritten after founding so the row's values, not the founding ones, decide
        // the cost.
        Map.leaderTraits[1] = trait;
        Map.terrainTraits[1] = terrainTrait;
        // (6,5) neighbours Rome's founding tile at (5,5); the tuple assignment below sets every
        // cost factor on it before the click.
        TileData tile = Tile(6, 5);
        (tile.originIndex, tile.faithIndex, tile.kingdomIndex, tile.isProtected, tile.terrainIndex) = (origin, faith, owner, fortified, terrain);
        float before = Brush.colorPower;
        Do("click 0 6 5");
        Assert.Equal(cost, Brush.colorPower - before);
        // The tile changes hands whatever the cost, even when it was fortified and owned by
        // kingdom 2.
        Assert.Equal(1, tile.kingdomIndex);
    }

    [Fact]
    public void DrawPicksOnlyCardsWithWeight()
    {
        NewGame();
        // Weights 0, 1, 3, 0: the zero-weight cards must never be drawn, and C should take about
        // three quarters of the draws.
        Card.allCards = new List<Card> { new Card { cardName = "A", weight = 0 }, new Card { cardName = "B", weight = 1 }, new Card { cardName = "C", weight = 3 }, new Card { cardName = "D", weight = 0 } };
        var picked = Enumerable.Range(0, 400).Select(_ => Card.pickCard().cardName).ToList();
        Assert.Equal(new[] { "B", "C" }, picked.Distinct().OrderBy(n => n));
        // 400 draws at 3/4 give an expected 300 C draws; 240 to 360 allows for random spread.
        Assert.InRange(picked.Count(n => n == "C"), 240, 360);
    }

    [Fact]
    public void AFortProtectsItsKingdomWithinTwentyCells()
    {
        NewGame();
        // (22,26) lies 12 by 16 from the fort, exactly 20 in straight-line distance, while (25,25)
        // lies about 21.2 away; (11,10) is adjacent but owned by kingdom 2, and (12,10) is given
        // no owner here.
        foreach (var (x, y, owner) in new[] { (10, 10, 1), (22, 26, 1), (25, 25, 1), (11, 10, 2) }) Tile(x, y).kingdomIndex = owner;
        Map.UpdateFortressProtection(new Vector3Int(10, 10, 0), 1);
        Assert.True(Tile(10, 10).isProtected && Tile(22, 26).isProtected);
        Assert.False(Tile(25, 25).isProtected || Tile(11, 10).isProtected || Tile(12, 10).isProtected);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void FortCoverFollowsTheOrderOfTheFortList(bool conquerorFirst, bool covered)
    {
        NewGame();
        Found("Rome", 0, 10, 10);
        Vector3Int rome = new Vector3Int(10, 10, 0), carthage = new Vector3Int(14, 10, 0);
        Tile(14, 10).kingdomIndex = 2;
        Tile(12, 10).kingdomIndex = 1;
        // Cover is computed while (12,10) still belongs to Rome, then ownership flips to kingdom 2
        // without recomputing, leaving a stale flag for the turn to resolve.
        Map.UpdateFortressProtection(rome, 1);
        Map.UpdateFortressProtection(carthage, 2);
        Tile(12, 10).kingdomIndex = 2;
        // With Rome first and Carthage last the tile ends protected; with Carthage first it does
        // not, so the fort processed last decides the flag.
        Map.fortLocations = conquerorFirst ? new List<Vector3Int> { carthage, rome } : new List<Vector3Int> { rome, carthage };
        // Right-clicking Rome then pressing Space ends the turn; the test expects this to redo
        // cover over fortLocations.
        Do("click 1 10 10\nkey Space");
        Assert.Equal(covered, Tile(12, 10).isProtected);
    }

    [Fact]
    public void StartingColoursSetTheTerrain()
    {
        Engine.LoadNow("Asia");
        Map.tilemap.SetColor(new Vector3Int(1, 1, 0), Color.gray);
        Map.tilemap.SetColor(new Vector3Int(2, 1, 0), Color.black);
        Map.tilemap.SetColor(new Vector3Int(3, 1, 0), new Color(0.2f, 0.3f, 0.4f));
        Do("wait 1");
        // Row 1 from x = 0 to 3: gray yields terrain 1, black terrain 2, and both the arbitrary
        // colour and the untouched tile yield 0.
        Assert.Equal(new[] { 0, 1, 2, 0 }, new[] { Tile(0, 1), Tile(1, 1), Tile(2, 1), Tile(3, 1) }.Select(t => t.terrainIndex));
        Assert.True(Map.mountColor.GetComponent<SpriteRenderer>().color == Map.tilemap.GetColor(new Vector3Int(2, 1, 0)));
        // Passing through fort mode back to political mode repaints the map: the gray tile keeps
        // gray, while the tile given an arbitrary colour turns white.
        Do("call Map fortMode\ncall Map politicalMode");
        Assert.True(Color.gray == Map.tilemap.GetColor(new Vector3Int(1, 1, 0)));
        Assert.True(Color.white == Map.tilemap.GetColor(new Vector3Int(3, 1, 0)));
    }
}
