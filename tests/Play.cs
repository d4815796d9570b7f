// Helpers: each test starts the host afresh on a temporary save folder and plays typed commands.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly StringWriter screen = new StringWriter();
    /// <summary>What the scripts print.</summary>
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("saves").FullName;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.quitRequested = false;
        GameManager.loadedGameData = null;
        Engine.lastException = null;
        Console.SetOut(screen);
        Console.SetError(log);
        Host.Out = screen;
        Host.Start();
    }

    /// <summary>Runs the commands, one a line, and fails on any exception a script threw.</summary>
    protected void Do(string commands)
    {
        foreach (string line in commands.Split('\n')) Host.Do(line.Trim());
        Assert.Null(Engine.lastException);
        Assert.DoesNotContain("? ", screen.ToString());
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindAnyObjectByType<T>();
    protected static TilemapManager Map => Find<TilemapManager>();
    protected static mouseBrush Brush => Find<mouseBrush>();
    protected static drawCard Card => Find<drawCard>();
    protected static TileData Tile(int x, int y) => Map.tileDataDict[new Vector3Int(x, y, 0)];
    /// <summary>The text an active object shows, the first one below the parent, if one is named.</summary>
    protected static string Text(string name, string parent = null)
    {
        GameObject g = Engine.SceneObjects(true).First(o => o.name == name && (parent == null || Under(o, parent)));
        return g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<UnityEngine.UI.Text>().text;
    }

    static bool Under(GameObject g, string parent)
    {
        for (Transform t = g.transform.parent; t != null; t = t.parent) if (t.name == parent) return true;
        return false;
    }

    /// <summary>New Game on a map, weights confirmed with the given draw amount.</summary>
    protected void NewGame(string map = "loadMedi", int power = 300) => Do($@"call MainMenu newGame
        call NewGamePanel {map}
        slider DrawAmount {power}
        call WeightsMenu confirmWeights");

    /// <summary>Founds a nation in a picked colour and paints one tile at (x, y), ending the turn by clearBrush.</summary>
    protected void Found(string name, float hue, int x, int y) => Do($@"slider NationHue {hue}
        point NationSV 0.9 0.9
        type NationName {name}
        key Return
        click 0 {x} {y}
        call Brush clearBrush
        wait 1");

    /// <summary>Leaves only this card in the deck, through the escape menu's weights.</summary>
    protected void Only(string card)
    {
        string[] sliders = { "LargeExpand", "MediumExpand", "SmallExpand", "Split", "SmallSplit", "Union", "NewNation", "NewLeader", "BuildCastle", "FoundReligion", "AdoptReligion" };
        Do("key Escape\ncall ExitMenu Weights\n" + string.Join("\n", sliders.Select(s => $"slider {s} {(s == card ? 5 : 0)}")) + "\ncall WeightsMenu confirmWeights");
    }

    /// <summary>Selects the nation at (x, y) and draws the only card left in the deck.</summary>
    protected void Deal(string card, int x, int y)
    {
        Only(card);
        Do($"click 1 {x} {y}\nkey Space");
    }
}
