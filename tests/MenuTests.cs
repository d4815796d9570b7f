/*
 * Plays the menus through typed commands with Play's Do, then checks scene objects, the active
 * scene, Application flags, save files and static fields of the map, brush and card scripts. Each
 * test starts from the fresh host and temporary save folder that Play's constructor sets up, so
 * one test's saves never reach another. The save tests capture values before saving and compare
 * them with those after loading.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Matches the exact name over Engine.SceneObjects(true), the same list Play.Text searches, so
    /// a panel counts only while it is in that list.
    /// </summary>
    static bool Shows(string name) => Engine.SceneObjects(true).Any(g => g.name == name);

    [Fact]
    public void MenuPanelsOpenAndCloseAndExitQuits()
    {
        Do("call MainMenu Credits");
        Assert.True(Shows("CreditsPanel") && !Shows("MainMenu"));
        Do("call CreditsPanel Back\ncall MainMenu loadGames");
        Assert.True(Shows("LoadGamePanel") && !Shows("CreditsPanel"));
        Do("call LoadGamePanel Back\ncall MainMenu newGame");
        Assert.True(Shows("NewGamePanel") && !Shows("LoadGamePanel"));
        Assert.False(Application.quitRequested);
        Do("call NewGamePanel Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PhonePlatformQuitsAtStart()
    {
        // Play's constructor already started the host on LinuxPlayer, so the platform is switched
        // and the host started again for the start-up code to see Android.
        Application.platform = RuntimePlatform.Android;
        Host.Start();
        Do("wait 1");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Do("call MainMenu openYT\ncall MainMenu openBsky\ncall MainMenu openDiscord\ncall MainMenu openSteam\ncall MainMenu openWiki");
        // Five distinct OpenURL lines mean that each of the five link calls printed an https
        // address different from the others.
        string[] opened = screen.ToString().Split('\n').Where(l => l.StartsWith("OpenURL https://")).ToArray();
        Assert.Equal(5, opened.Distinct().Count());
    }

    [Fact]
    public void EachMapOpensWithItsOwnLeaderNames()
    {
        var maps = new (string call, string scene, string leader)[]
        {
            ("loadMedi", "Mediterranean", "Afonso"), ("loadBrit", "British Isles", "Boudicca"), ("loadCar", "Caribbean", "Anacaona"),
            ("loadAsia", "Asia", "Agung"), ("loadMidE", "Middle East", "Abbas"), ("loadCE", "Central Europe", "Algirdas"),
            ("loadAP", "Appalachia", "Adsila"),
        };
        foreach (var (call, scene, leader) in maps)
        {
            Do($"call MainMenu newGame\ncall NewGamePanel {call}");
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Contains(leader, Card.leaderName);
            // The leader names must also hold no other map's leader: after loadBrit,
            // Card.leaderName contains Boudicca but none of Afonso, Anacaona or the rest.
            Assert.True(maps.Where(m => m.scene != scene).All(m => !Card.leaderName.Contains(m.leader)));
            Do("call WeightsMenu MainMenu");
        }
    }

    [Fact]
    public void LoadingASaveRestoresTheGameAndDealsTheSavedCardAgain()
    {
        NewGame("loadCE", 100);
        Found("Rome", 0, 5, 5);
        Deal("FoundReligion", 5, 5);
        Do("slider FaithHue 0.5\npoint FaithSV 1 1\ntype FaithName Sol\nkey Return");
        Deal("BuildCastle", 5, 5);
        Do("click 0 5 5\ntype CityName Roma\ncall Map NameCity");
        Deal("AdoptReligion", 5, 5);
        Color rome = Map.kingdomColors[1];
        string leader = Map.leaderNames[1];
        float power = Brush.colorPower;
        // Escape opens the exit menu, the save is named one, and the slot labelled one is pressed
        // from the main menu's load panel.
        Do("key Escape\ncall ExitMenu Save\ntype SaveName one\nkey Return\ncall SaveMenu MainMenu\ncall MainMenu loadGames\nbutton one");

        Assert.Equal("Central Europe", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "None", "Rome" }, Map.kingdomNames);
        Assert.Equal(new[] { "None", "Rome" }, Map.originNames);
        Assert.True(rome == Map.kingdomColors[1] && rome == Map.tilemap.GetColor(new Vector3Int(5, 5, 0)));
        Assert.Equal(leader, Map.leaderNames[1]);
        Assert.Equal(new[] { "None", "Sol" }, Map.faithNames);
        Assert.Equal(1, Tile(5, 5).faithIndex);
        Assert.Equal(new Vector3Int(5, 5, 0), Assert.Single(Map.fortLocations));
        Assert.True(Tile(5, 5).isProtected);
        Assert.Equal("Roma", Assert.Single(Map.forts).name);
        Assert.Equal("Roma", Text("NameTag"));
        // Only gave AdoptReligion weight 5 and every other slider 0 before the save, so the loaded
        // cards and sliders must show the same.
        Assert.Equal(5, Card.allCards.Single(c => c.cardName == "Adopt Religion").weight);
        Assert.Equal(5, Map.weights.adoptSlider.value);
        Assert.Equal(0, Map.weights.leSlider.value);
        Assert.Equal(power, Brush.colorPower);
        Assert.Equal(100, Brush.normalPower);
        Assert.Equal(3, Card.turnCount);
        Assert.Equal("ADOPT RELIGION", Text("CardText"));
        Assert.True(Card.isUniting && Brush.faithButton.activeSelf);

        // Saved mid-turn, the rest of the turn is painted in the nation's faith.
        Do("key Escape\nclick 0 5 5\nbutton Adopt");
        Deal("LargeExpand", 5, 5);
        // A second save is made after one click of the Large Expand turn and then loaded; the next
        // click at (5, 8) must still paint nation 1 in faith 1.
        Do("click 0 6 5\nkey Escape\ncall ExitMenu Save\ntype SaveName two\nkey Return\ncall SaveMenu MainMenu\ncall MainMenu loadGames\nbutton two\nkey Escape\nclick 0 5 8");
        Assert.True(Tile(5, 8).kingdomIndex == 1 && Tile(5, 8).faithIndex == 1);
    }

    [Fact]
    public void ASaveThatIsGoneLoadsNothing()
    {
        // The host restarts while the file exists, and the file is deleted before its button is
        // pressed, so the slot named gone points at nothing.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "gone.json"), "{}");
        Host.Start();
        File.Delete(Path.Combine(Application.persistentDataPath, "gone.json"));
        Do("call MainMenu loadGames\nbutton gone");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.Null(GameManager.loadedGameData);
    }

    [Fact]
    public void DeletingASaveAsksFirst()
    {
        NewGame();
        Do("key Escape\ncall ExitMenu Save\ntype SaveName one\nkey Return\ntype SaveName two\nkey Return\nbutton one X\ncall SaveConfirm Cancel");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "one.json")));
        Do("button one X\ncall SaveConfirm DeleteSave");
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "one.json")));
        Assert.Equal("two", Text("Text", "SaveList"));
        Do("call SaveMenu MainMenu\ncall MainMenu loadGames\nbutton two X\ncall LoadConfirm Cancel\nbutton two X\ncall LoadConfirm DeleteSave");
        // Once both saves are deleted, the temporary folder holds no files and no Slot(Clone)
        // remains shown.
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
        Assert.False(Shows("Slot(Clone)"));
    }
}
