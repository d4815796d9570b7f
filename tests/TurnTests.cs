/*
 * Checks card effects and turn flow: the weights menu that sets the deck, maximum power and
 * barons, then each card dealt to a selected nation, from expands and splits to unions, leaders,
 * castles and faiths. Most tests found Rome at (5,5), use Deal to place a named card, script the
 * player's reply through Do and assert on tiles, names, power and the card prompt.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnTests : Play
{
    [Fact]
    public void WeightsSetTheDeckThePowerAndTheBarons()
    {
        // loadBrit opens the weights menu; Union's weight goes to 9, draw amount to 250 and barons
        // on before confirming.
        Do("call MainMenu newGame\ncall NewGamePanel loadBrit\nslider Union 9\nslider DrawAmount 250\nslider Barons 1\ncall WeightsMenu confirmWeights");
        Assert.Equal(11, Card.allCards.Count);
        Assert.Equal(9, Card.allCards.Single(c => c.cardName == "Union").weight);
        // Weights here use spaced card names; Large Expand keeps its weight of 6 because its
        // slider was left alone.
        Assert.Equal(6, Card.allCards.Single(c => c.cardName == "Large Expand").weight);
        Assert.Equal(250, Brush.maxPower);
        Assert.Contains("Ashfern", Card.leaderName);
        // Confirming closes the menu without leaving the escape menu open.
        Assert.DoesNotContain("EscapeMenu", Engine.SceneObjects(true).Select(g => g.name));
        Do("key Escape\ncall ExitMenu Weights\nslider Barons 0\ncall WeightsMenu confirmWeights");
        // Turning barons off again removes the Ashfern leader name.
        Assert.DoesNotContain("Ashfern", Card.leaderName);
    }

    [Fact]
    public void PaintingOutsideTheMapOrOnOwnTilesCostsNothing()
    {
        NewGame(power: 100);
        Do("type NationName Rome\nkey Return\nclick 0 5 5");
        float power = Brush.colorPower;
        // Repainting Rome's own tile, a tile at x = 70 and one at (-3, -3) all leave power
        // unchanged.
        Do("click 0 5 5\nclick 0 70 5\nclick 0 -3 -3");
        Assert.Equal(power, Brush.colorPower);
    }

    [Fact]
    public void PickedHueAndSquareGiveTheNationsColour()
    {
        NewGame();
        Found("Rome", 0.3f, 5, 5);
        // Found is expected to use saturation and value 0.9 with the given hue.
        Color expected = Color.HSVToRGB(0.3f, 0.9f, 0.9f);
        Assert.True(expected == Map.kingdomColors[1]);
        Assert.True(expected == Map.tilemap.GetColor(new Vector3Int(5, 5, 0)));
        Assert.True(Color.black != expected);
        Color loaded = Color.HSVToRGB(0.6f, 0.5f, 0.7f);
        // A colour set on the picker must round-trip exactly to currColor.
        Card.colPic.getColor(loaded);
        Assert.True(loaded == Card.colPic.currColor);
    }

    [Fact]
    public void SpaceDrawsOnlyForASelectedNation()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        // Without a selected nation Space draws nothing and the prompt stays on Select Nation.
        Do("key Space");
        Assert.Equal(0, Card.turnCount);
        Assert.Equal("Select Nation", Text("CardText"));
        // Right-clicking Rome selects it; after one frame the prompt offers Draw Card.
        Do("click 1 5 5\nwait 1");
        Assert.Equal("Draw Card", Text("CardText"));
        Do("key Space");
        Assert.Equal(1, Card.turnCount);
        Assert.Contains(Card.cardName, Card.allCards.Select(c => c.cardName));
    }

    [Fact]
    public void ExpandsGrowWithLandArea()
    {
        NewGame(power: 100);
        Do("type NationName Rome\nkey Return\nkey Alpha3\nclick 0 5 5\ncall Brush clearBrush");
        // Tile count is taken after Rome's first Alpha3 click, before any expand.
        int tiles = Map.GetTileCountForKingdom(1);
        Deal("LargeExpand", 5, 5);
        // Each expand grants a base amount plus one fifth of land area, rounded down: with 37
        // tiles a large expand gives 100 + 7 = 107, medium 57, small 32.
        Assert.Equal(100 + tiles / 5, Brush.colorPower);
        Assert.Equal("LARGE EXPAND", Text("CardText"));
        Do("call Brush clearBrush");
        Deal("MediumExpand", 5, 5);
        Assert.Equal(50 + tiles / 5, Brush.colorPower);
        Do("call Brush clearBrush");
        Deal("SmallExpand", 5, 5);
        Assert.Equal(25 + tiles / 5, Brush.colorPower);
        // Dragging from (15,5) to (25,5) with the small expand still adds land.
        Do("drag 0 15 5 25 5");
        Assert.True(Map.GetTileCountForKingdom(1) > tiles);
    }

    [Fact]
    public void NewNationCardFoundsASecondNationWithItsOwnOrigin()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        Deal("NewNation", 5, 5);
        Assert.Equal("NEW NATION", Text("CardText"));
        Found("Carthage", 0.5f, 40, 20);
        // Index 0 of kingdomNames is the None entry, so Carthage is kingdom 2 and its founding
        // tile takes origin 2.
        Assert.Equal(new[] { "None", "Rome", "Carthage" }, Map.kingdomNames);
        Assert.Equal(2, Tile(40, 20).kingdomIndex);
        Assert.Equal(2, Tile(40, 20).originIndex);
    }

    [Fact]
    public void SplitsPaintANewNationOverTheSplitOnesTiles()
    {
        NewGame(power: 400);
        Do("type NationName Rome\nkey Return\nkey Alpha3\nclick 0 10 10\ncall Brush clearBrush");
        int tiles = Map.GetTileCountForKingdom(1);
        Deal("Split", 10, 10);
        Do("type NationName Rebels\nkey Return");
        // Split power is half of Rome's land, rounded down: 41 tiles give 20.
        Assert.Equal(tiles / 2, Brush.colorPower);
        // The drag starts at (20,10), outside Rome, which stays unowned, and ends on Rome's
        // (10,10).
        Do("drag 0 20 10 10 10\nwait 1");
        Assert.Equal(2, Tile(10, 10).kingdomIndex);
        // The rebels take the tile but its origin stays Rome's.
        Assert.Equal(1, Tile(10, 10).originIndex);
        Assert.Equal(0, Tile(20, 10).kingdomIndex);
        // Splitting moves tiles between the two kingdoms without changing their total.
        Assert.Equal(tiles, Map.GetTileCountForKingdom(1) + Map.GetTileCountForKingdom(2));
        Deal("SmallSplit", 10, 10);
        Do("type NationName Exiles\nkey Return");
        // A small split gives a quarter of the rebels' land, rounded down.
        Assert.Equal(Map.GetTileCountForKingdom(2) / 4, Brush.colorPower);
    }

    [Fact]
    public void UnionJoinsAPickedNationOrPlaysAsLargeExpandAlone()
    {
        NewGame(power: 100);
        Found("Rome", 0, 5, 5);
        Deal("Union", 5, 5);
        // With Rome the only nation, Union plays as a large expand: 100 plus 1 tile / 5 = 0 gives
        // 100.
        Assert.Equal("LARGE EXPAND", Text("CardText"));
        Assert.Equal(100, Brush.colorPower);
        Do("call Brush clearBrush");
        // Only limits the deck to NewNation so that the Space press below draws it.
        Only("NewNation");
        Do("click 1 5 5\nkey Space");
        Found("Carthage", 0.5f, 40, 20);
        Deal("Union", 5, 5);
        // Clicking Carthage's tile and pressing Unite absorbs it into Rome, origin included, and
        // repaints it in Rome's colour.
        Do("click 0 40 20\nbutton Unite");
        Assert.Equal(1, Tile(40, 20).kingdomIndex);
        Assert.Equal(1, Tile(40, 20).originIndex);
        Assert.True(Map.kingdomColors[1] == Map.tilemap.GetColor(new Vector3Int(40, 20, 0)));
        // After the union the prompt returns to Select Nation.
        Assert.Equal("Select Nation", Text("CardText"));
    }

    [Fact]
    public void NewLeaderRenamesTheSelectedNationsLeader()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        // A known placeholder name makes the leader change visible.
        Map.leaderNames[1] = "Nobody";
        Deal("NewLeader", 5, 5);
        Do("wait 1");
        // Card.leaderName and leaderTrait hold the values the new leader takes.
        Assert.Contains(Map.leaderNames[1], Card.leaderName);
        Assert.Contains(Map.leaderTraits[1], Card.leaderTrait);
        Assert.Equal("New Leader, Select Nation", Text("CardText"));
    }

    [Fact]
    public void BuildCastleMarksANamedFortThatProtectsItsKingdom()
    {
        NewGame(power: 100);
        Found("Rome", 0, 5, 5);
        Deal("BuildCastle", 5, 5);
        Do("click 0 30 30");
        // Clicking unowned (30,30) places no fort.
        Assert.Empty(Map.fortLocations);
        Do("click 0 5 5\nclick 0 30 30");
        // After clicking Rome's tile, a further click at (30,30) adds no second fort.
        Assert.Single(Map.fortLocations);
        // The escape handler stays off until the city is named.
        Assert.False(Map.esc.enabled);
        Do("type CityName Roma\ncall Map NameCity");
        Assert.Equal("Roma", Text("NameTag", "Markers"));
        // The fort marker sits at the tile's centre, half a unit past its corner.
        Assert.Equal(new Vector3(5.5f, 5.5f, 0), Assert.Single(Map.forts).location);
        Assert.True(Tile(5, 5).isProtected);
        Assert.True(Map.esc.enabled && Card.nextTurn);
    }

    [Fact]
    public void FoundReligionGivesTheSelectedNationANewFaith()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        Deal("FoundReligion", 5, 5);
        Assert.Equal("FOUND RELIGION", Text("CardText"));
        // The faith colour comes from hue 0.7 and the square's top corner, saturation and value 1.
        Do("slider FaithHue 0.7\npoint FaithSV 1 1\ntype FaithName Sol\nkey Return\ncall Map faithMode");
        Assert.Equal(new[] { "None", "Sol" }, Map.faithNames);
        Assert.Equal(1, Tile(5, 5).faithIndex);
        Assert.True(Color.HSVToRGB(0.7f, 1, 1) == Map.tilemap.GetColor(new Vector3Int(5, 5, 0)));
    }

    [Fact]
    public void AdoptReligionTakesAnotherNationsFaithOrFoundsOneFirst()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        Only("NewNation");
        Do("click 1 5 5\nkey Space");
        Found("Carthage", 0.5f, 40, 20);
        Deal("AdoptReligion", 5, 5);
        // With no faith yet to adopt, AdoptReligion shows the found-religion prompt, so Rome
        // founds Sol first.
        Assert.Equal("FOUND RELIGION", Text("CardText"));
        Do("type FaithName Sol\nkey Return");
        Deal("AdoptReligion", 40, 20);
        Assert.Equal("ADOPT RELIGION", Text("CardText"));
        // Clicking Rome's tile then Adopt gives Carthage faith 1, Sol.
        Do("click 0 5 5\nbutton Adopt");
        Assert.Equal(1, Tile(40, 20).faithIndex);
    }
}
