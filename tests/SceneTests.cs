/*
 * Drives the user interface the way a player would, with scripted clicks, keys, typing, sliders
 * and calls through Do, then checks the visible text of named UI objects, tile colours and Map,
 * Brush and Card state. Tests cover the nation inspector and its edit buttons, brush size keys,
 * the four map modes, fort name tags, camera control, escape menu navigation and the save file
 * contents.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : Play
{
    /// <summary>
    /// Matches by exact object name, so a panel counts as shown only when an object with that name
    /// is among those Engine.SceneObjects(true) returns.
    /// </summary>
    static bool Shows(string name) => Engine.SceneObjects(true).Any(g => g.name == name);

    [Fact]
    public void LeftClickInspectsANation()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        Do("click 0 5 5");
        Assert.Equal("Rome", Text("InspectorName"));
        Assert.Equal("Origin: Rome", Text("InspectorOrigin"));
        Assert.Equal("Leader: " + Map.leaderNames[1], Text("InspectorLeader"));
        Assert.Equal($"Traits: {Map.leaderTraits[1]}, {Map.terrainTraits[1]}", Text("Traits"));
        Assert.Equal("Faith: None", Text("InspectorFaith"));
        // A new nation holds only its founding tile, hence land area 1 and no faith.
        Assert.Equal("Land Area: 1", Text("LandArea"));
        // Left-clicking an unowned tile closes the inspector.
        Do("click 0 30 30");
        Assert.False(Shows("Inspector"));
    }

    [Fact]
    public void InspectorEditsNameLeaderAndColour()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        // The name edit commits on Return; the leader and colour edits below commit on the second
        // press of their buttons.
        Do("click 0 5 5\ncall Brush editNationNameButton\ntype EditName Roma\nkey Return");
        Assert.Equal("Roma", Map.kingdomNames[1]);
        Assert.Equal("Roma", Text("InspectorName"));
        Do("call Brush editLeaderButton\ntype EditLeader Caesar\ncall Brush editLeaderButton");
        Assert.Equal("Leader: Caesar", Text("InspectorLeader"));
        Do("call Brush editColorButton\nslider EditorHue 0.5\npoint EditorSV 1 1\ncall Brush editColorButton");
        // Hue 0.5 at full saturation and value is cyan, and the founding tile is repainted with
        // it.
        Assert.True(Color.cyan == Map.kingdomColors[1]);
        Assert.True(Color.cyan == Map.tilemap.GetColor(new Vector3Int(5, 5, 0)));
    }

    [Fact]
    public void BrushSizeKeysAndClearBrush()
    {
        NewGame(power: 1000);
        Do("type NationName Rome\nkey Return\nkey Alpha2\nclick 0 10 10");
        // One click with the Alpha2 brush claims 21 tiles; with Alpha1 a single click adds exactly
        // one more.
        Assert.Equal(21, Map.GetTileCountForKingdom(1));
        Do("key Alpha3");
        // Alpha3 maps to a brush size of 10.
        Assert.Equal(10, Brush.brushSize);
        Do("key Alpha1\nclick 0 30 30");
        Assert.Equal(22, Map.GetTileCountForKingdom(1));
        // Clearing the brush drops leftover power to zero and hands the turn on through nextTurn.
        Do("call Brush clearBrush");
        Assert.Equal(0, Brush.colorPower);
        Assert.True(Card.nextTurn);
    }

    [Fact]
    public void MapModesShowOriginFortAndFaith()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        Map.originColors[1] = Color.gray;
        Deal("BuildCastle", 5, 5);
        Do("click 0 5 5\ntype CityName Roma\ncall Map NameCity\ncall Map originMode");
        Color At(int x, int y) => Map.tilemap.GetColor(new Vector3Int(x, y, 0));
        // In origin mode the tile shows the origin colour set above, and unowned (6,6) shows
        // white.
        Assert.True(Color.gray == At(5, 5) && Color.white == At(6, 6));
        Assert.Equal("Origin Mode", Text("ModeText"));
        Do("call Map fortMode");
        // Fort mode paints the protected fort tile cyan and (6,6) gray.
        Assert.True(Color.cyan == At(5, 5) && Color.gray == At(6, 6));
        Do("call Map faithMode");
        // No faith has been founded, so faith mode shows white.
        Assert.True(Color.white == At(5, 5));
        Do("call Map politicalMode");
        Assert.True(Map.kingdomColors[1] == At(5, 5));
    }

    [Fact]
    public void FortMarkerShowsHidesAndRenames()
    {
        NewGame();
        Found("Rome", 0, 5, 5);
        Deal("SmallExpand", 5, 5);
        Do("click 0 6 5\ncall Brush clearBrush\nwait 1");
        Deal("BuildCastle", 5, 5);
        Do("click 0 5 5\ntype CityName Roma\ncall Map NameCity\nclick 1 5 5\nkey Space\nclick 0 6 5");
        // Log length is recorded so only output written after this point is searched for
        // SELECTING.
        int logged = log.ToString().Length;
        Do("wait 2");
        Assert.DoesNotContain("SELECTING", log.ToString().Substring(logged));
        Do("type CityName Ostia\ncall Map NameCity");
        string[] Tags() => Engine.SceneObjects(true).Where(g => g.name == "NameTag").Select(g => g.GetComponent<TMP_Text>().text).ToArray();
        // ShowName toggles the marker's tag: one call leaves only Roma's tag, and a second call,
        // made before renaming, brings Ostia's back.
        Do("call Ostia ShowName");
        Assert.Equal(new[] { "Roma" }, Tags());
        Do("call Ostia ShowName\ncall Ostia Rename");
        // Renaming disables Map.esc, and ReNameCity enables it again.
        Assert.False(Map.esc.enabled);
        Do("type RenameInput Portus\ncall Map ReNameCity");
        Assert.Equal(new[] { "Roma", "Portus" }, Tags());
        // The fort list keeps its order and takes the new name, matching the tags.
        Assert.Equal(new[] { "Roma", "Portus" }, Map.forts.Select(f => f.name));
        Assert.True(Map.esc.enabled);
    }

    [Fact]
    public void CameraMovesZoomsAndPansButNotWhileTyping()
    {
        NewGame();
        Camera cam = Camera.main;
        Do("key RightArrow\nkey UpArrow");
        // Right and up arrows move the camera to (33, 21), keeping z at -10.
        Assert.True(new Vector3(33, 21, -10) == cam.transform.position);
        Do("key Equals\nscroll 1");
        // The expected size spells out a start of 22, minus 10 for Equals and 5 for one scroll
        // step.
        Assert.Equal(22 - 10 - 5, cam.orthographicSize);
        Do("key Minus\ndrag 2 33 21 34 21");
        // Minus zooms back out, and dragging with button 2 rightward from x 33 to 34 moves the
        // camera left, so the map follows the cursor.
        Assert.True(cam.transform.position.x < 33);
        Vector3 before = cam.transform.position;
        Do("type NationName Ro\nkey RightArrow\nscroll 1");
        // While a text field has focus, arrow keys and scrolling leave the camera where it was.
        Assert.True(before == cam.transform.position);
    }

    [Fact]
    public void EscapeMenuTogglesAndLeads()
    {
        NewGame();
        Do("key Escape");
        // Escape opens the exit menu on its own, without the weights menu.
        Assert.True(Shows("ExitMenu") && !Shows("WeightsMenu"));
        Do("call ExitMenu Resume");
        Assert.False(Shows("EscapeMenu"));
        Do("key Escape\ncall ExitMenu Save");
        Assert.True(Shows("SaveMenu") && !Shows("ExitMenu"));
        Do("call SaveMenu Back\ncall ExitMenu Load");
        Assert.True(Shows("LoadMenu"));
        Do("call LoadMenu Back\ncall ExitMenu Weights");
        Assert.True(Shows("WeightsMenu"));
        // Escape closes the whole escape menu even from the weights page.
        Do("key Escape");
        Assert.False(Shows("EscapeMenu"));
        Do("key Escape\ncall ExitMenu MainMenu");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        // A game is loaded again so the escape menu exists to reach Exit; the test reads
        // quitRequested rather than ending the process.
        Do("call MainMenu newGame\ncall NewGamePanel loadMedi\nkey Escape\nkey Escape\ncall ExitMenu Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SaveWritesEveryFieldAndTheSameNameReplacesIt()
    {
        NewGame(power: 100);
        Found("Rome", 0, 5, 5);
        // Power 100 and a founded nation give the save non-default values to compare.
        Do("key Escape\ncall ExitMenu Save\ntype SaveName one\ncall SaveMenu SaveGame");
        Assert.Equal("one", Text("Text", "SaveList"));
        // Saving again under the same name, this time by pressing Return, must replace the file
        // rather than add a second one.
        Do("call Map fortMode\ntype SaveName one\nkey Return");
        Assert.Single(Directory.GetFiles(Application.persistentDataPath));
        GameSaveData data = Map.esc.load.LoadGame("one");
        // NewGame's map is saved as Mediterranean.
        Assert.Equal("Mediterranean", data.map);
        Assert.Equal(Map.tileDataDict.Count, data.tiles.Count);
        TileSaveData t = data.tiles.Single(x => x.position == new Vector3Int(5, 5, 0));
        TileData live = Tile(5, 5);
        // Every saved tile field is compared against the live tile at Rome's founding position.
        Assert.Equal((live.kingdomIndex, live.originIndex, live.leaderIndex, live.faithIndex, live.terrainIndex), (t.kingdomIndex, t.originIndex, t.leaderIndex, t.faithIndex, t.terrainIndex));
        Assert.True(live.tileColor == t.tileColor);
        Assert.Equal(Map.kingdomNames, data.kingdoms.Select(k => k.kingdomName));
        Assert.Equal(Map.leaderTraits, data.leaders.Select(l => l.trait));
        // Each leader entry carries both the leader trait and the terrain trait.
        Assert.Equal(Map.terrainTraits, data.leaders.Select(l => l.terrain));
        Assert.Equal(Card.allCards.Select(c => c.weight), data.cards.Select(c => c.weight));
        // Card and brush globals are saved as plain fields on the root of the save data.
        Assert.Equal((Card.cardName, Card.isCreated, Card.nextTurn, Brush.maxPower, Brush.normalPower), (data.cardName, data.isCreated, data.nextTurn, data.maxPower, data.normalPower));
    }
}
