// The host: does what the Unity player and the editor's scenes would do. It builds each scene's
// objects in code and wires them, runs the frame loop, takes typed commands in place of mouse and
// keyboard, and prints the screen as text. The map art is missing, so each map is a blank
// placeholder of white tiles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// All state is static and outlives scene loads: the output writer, the focused input field and the
/// scene builders registered with Engine. Each command feeds the game through Input or a UI event,
/// then advances one or more frames with Engine.Frame.
/// </summary>
public static class Host
{
    /// <summary>
    /// Size of the tile grid that BuildMap fills and ShowMap prints: cells run from (0, 0) to (63,
    /// 39), and the camera starts over the centre, (32, 20).
    /// </summary>
    public const int MapWidth = 64, MapHeight = 40;
    /// <summary>
    /// Each name is registered with the same BuildMap, so every map scene gets identical objects
    /// and a blank grid; only the scene name differs.
    /// </summary>
    static readonly string[] Maps = { "Mediterranean", "British Isles", "Caribbean", "Asia", "Middle East", "Central Europe", "Appalachia" };
    /// <summary>
    /// Commands print their replies and screens here; exceptions thrown by game scripts go instead
    /// to Console.Error through Engine.Report.
    /// </summary>
    public static TextWriter Out = Console.Out;
    /// <summary>
    /// The input field the host treats as selected; only Type sets it, and Deselect clears it.
    /// </summary>
    static TMP_InputField focused;

    /// <summary>
    /// Reads one command per line until input ends or a script asks the application to quit.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) Do(line);
    }

    /// <summary>
    /// Builders are stored by name, so calling Start again overwrites them and reloads the main
    /// menu from scratch, which also drops any focused field.
    /// </summary>
    public static void Start()
    {
        Engine.RegisterScene("Main Menu", BuildMainMenu);
        foreach (string map in Maps) Engine.RegisterScene(map, BuildMap);
        focused = null;
        // LoadNow builds the scene and runs Awake; Start runs only at the next frame or RunStarts,
        // which the first command that acts triggers.
        Engine.LoadNow("Main Menu");
    }

    // ---- commands ----

    public static void Do(string line)
    {
        // Runs of spaces give no empty words, so blank lines and lines whose first word starts
        // with '#' do nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // Compared after the command, to see whether it loaded a scene.
        int loads = Engine.loads;
        try
        {
            // Every command that acts ends with at least one Engine.Frame, so the game reacts
            // before the next line is read. key, scroll, wait and show do not deselect, so a key
            // sent after type reaches the game while the field is still selected.
            switch (w[0])
            {
                // Enum.Parse throws ArgumentException on a name that KeyCode lacks, which is
                // caught below.
                case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); Engine.Frame(); break;
                // A click is a drag that starts and ends on one cell: one frame with the button
                // pressed. For example, click 0 10 5 presses button 0 over cell (10, 5).
                case "click": Drag(Int(w[1]), Int(w[2]), Int(w[3]), Int(w[2]), Int(w[3])); break;
                case "drag": Drag(Int(w[1]), Int(w[2]), Int(w[3]), Int(w[4]), Int(w[5])); break;
                // The scroll amount is set before a single frame, for Update to read.
                case "scroll": Input.scrollDelta = Float(w[1]); Engine.Frame(); break;
                // Everything after the field name is the text, rejoined with single spaces, so
                // repeated spaces in it collapse: type NationName New   Rome enters New Rome.
                case "type": Type(w[1], string.Join(' ', w.Skip(2))); break;
                case "slider": Deselect(); Target(w[1]).GetComponent<Slider>().value = Float(w[2]); Engine.Frame(); break;
                // At most one argument is passed; Call matches and converts it.
                case "call": Deselect(); Call(Target(w[1]), w[2], w.Length > 3 ? w[3] : null); Engine.Frame(); break;
                // Presses a button by its label; a second word names a direct child, so button
                // mysave X presses the X inside the slot labelled mysave.
                case "button": Deselect(); PressButton(w[1], w.Length > 2 ? w[2] : null); Engine.Frame(); break;
                // The two numbers are fractions across and up the target's rect, from 0 to 1.
                case "point": Deselect(); Point(Target(w[1]), Float(w[2]), Float(w[3])); Engine.Frame(); break;
                // wait 0 runs no frame; wait 3 runs three.
                case "wait": for (int i = 0; i < Int(w[1]); i++) Engine.Frame(); break;
                // The extra frame lets pending Start calls and a requested scene load happen
                // before printing.
                case "show": Engine.Frame(); Out.Write(Show()); break;
                default: Out.WriteLine("? unknown command " + w[0]); break;
            }
        }
        catch (Exception e) when (e is HostError || e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Only these types become a printed message; any other exception escapes Do to its
            // caller. Script exceptions raised inside Invoke never reach here, as Engine.Report
            // takes them.
            Out.WriteLine("? " + e.Message);
        }
        // In Unity a new scene's Start runs before the player can act on it.
        if (Engine.loads != loads) Engine.Frame();
    }

    /// <summary>
    /// Errors in the command itself, such as a name with no match; Invoke lets them pass so Do
    /// prints them, unlike exceptions from game scripts.
    /// </summary>
    class HostError : Exception { public HostError(string m) : base(m) { } }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same whatever the machine's locale.
    /// </summary>
    static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);
    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>An active object by its name, or else by the text it shows, or a fort marker by its city name.</summary>
    static GameObject Target(string name)
    {
        // Depth-first over active objects in hierarchy order, skipping the subtree of any inactive
        // object, so when names repeat the first in that order wins.
        List<GameObject> live = Engine.SceneObjects(true).ToList();
        // Each pass searches the whole list before the next starts, so an exact object name beats
        // any displayed text. A button built by Button can be found as SelectButton by its name,
        // or as Select through its child Text, which Call then climbs from.
        return live.FirstOrDefault(g => g.name == name) ?? live.FirstOrDefault(g => Shown(g) == name)
            ?? live.FirstOrDefault(g => g.GetComponent<cityName>()?.nameText.text == name)
            ?? throw new HostError("no active object " + name);
    }

    /// <summary>
    /// Null when the object has none of the three text components.
    /// </summary>
    static string Shown(GameObject g) => g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<Text>()?.text ?? g.GetComponent<TMP_InputField>()?.text;

    /// <summary>Clicking anything but the focused input field deselects it, as the EventSystem does.</summary>
    static void Deselect()
    {
        // New or reactivated behaviours get Start before the field's listeners run.
        Engine.RunStarts();
        TMP_InputField f = focused;
        // Cleared before onDeselect runs, so if a listener leads back here the same field is not
        // deselected twice.
        focused = null;
        f?.onDeselect.Invoke(f.text);
    }

    static void Type(string field, string text)
    {
        // The object must exist and carry a TMP_InputField, or the command fails with a HostError.
        TMP_InputField f = Target(field).GetComponent<TMP_InputField>() ?? throw new HostError(field + " is no input field");
        // Typing again into the focused field skips Deselect, yet onSelect below fires again.
        if (f != focused) Deselect();
        focused = f;
        // onSelect gets the old text; the new text replaces it only afterwards.
        f.onSelect.Invoke(f.text);
        f.text = text;
        // The field stays focused after this frame, until a later command deselects it.
        Engine.Frame();
    }

    static void Call(GameObject target, string method, string arg)
    {
        // Climbs from the target through its parents, so a method on a panel's script can be
        // reached by naming any object inside the panel.
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour script in t.gameObject.GetComponents<MonoBehaviour>())
            {
                // GetMethods lists public methods only, inherited ones included. Among overloads
                // with the same name, the parameter count picks one, and the first script on the
                // nearest object that has it wins.
                MethodInfo m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                // The single argument is converted to the parameter's type: call X setValue 3
                // passes int 3 to an int parameter, or 3.0f to a float one.
                object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                // Wrapped so that an exception in the game method is logged by Engine.Report, as
                // Unity would log it, rather than ending the command.
                Invoke(() => m.Invoke(script, args));
                return;
            }
        }
        throw new HostError("no method " + method + " on " + target.name + " or its parents");
    }

    /// <summary>
    /// Script exceptions, reflection's TargetInvocationException included, go to Engine.Report,
    /// which unwraps it and keeps the last one in lastException; HostError passes on to Do.
    /// </summary>
    static void Invoke(Action a)
    {
        try { a(); }
        catch (Exception e) when (!(e is HostError)) { Engine.Report(e); }
    }

    static void PressButton(string label, string child)
    {
        // Searches active buttons in hierarchy order by label. A slot from SlotPrefab is labelled
        // by its first Text child, the save's name, not by its X button's.
        GameObject b = Engine.SceneObjects(true).FirstOrDefault(g => g.GetComponent<Button>() != null && Label(g) == label)
            ?? throw new HostError("no active button " + label);
        // Find looks only at direct children, by exact name.
        if (child != null) b = b.transform.Find(child)?.gameObject ?? throw new HostError("no child " + child);
        Invoke(() => b.GetComponent<Button>().onClick.Invoke());
    }

    /// <summary>
    /// The first legacy Text on the object or below it, depth first; a TMP_Text label does not
    /// count.
    /// </summary>
    static string Label(GameObject g) => g.GetComponentInChildren<Text>()?.text;

    static void Point(GameObject target, float fx, float fy)
    {
        // The target must have a RectTransform, whose rect is relative to its position. For the
        // picker square built in Picker, at (640, 360) with rect (-50, -50, 100, 100), point 0.25
        // 1 gives (615, 410).
        RectTransform rt = (RectTransform)target.transform;
        var data = new PointerEventData(EventSystem.current)
        {
            position = new Vector2(rt.position.x + rt.rect.x + fx * rt.rect.width, rt.position.y + rt.rect.y + fy * rt.rect.height)
        };
        // Only click handlers are called, each with the same event data; drag handlers on the
        // target are not.
        foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) Invoke(() => h.OnPointerClick(data));
    }

    /// <summary>Holds a mouse button while the pointer moves cell by cell, a frame a cell.</summary>
    static void Drag(int button, int x1, int y1, int x2, int y2)
    {
        Deselect();
        // The first Tilemap in the scene; the main menu has none, so pointer commands there fail.
        Tilemap map = UnityEngine.Object.FindAnyObjectByType<Tilemap>() ?? throw new HostError("no map in this scene");
        // The step count is the larger of the x and y distances, giving n+1 cells, one frame each.
        // drag 0 0 0 4 2 gives n = 4 and y = Round(0, 0.5, 1, 1.5, 2) = 0, 0, 1, 2, 2, since
        // Math.Round rounds halves to even.
        int n = Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1));
        var points = new List<Vector3>();
        for (int i = 0; i <= n; i++)
        {
            // Max(n, 1) keeps a click, where n is 0, from dividing by zero.
            var cell = new Vector3Int(x1 + (int)Math.Round((x2 - x1) * (double)i / Math.Max(n, 1)), y1 + (int)Math.Round((y2 - y1) * (double)i / Math.Max(n, 1)), 0);
            // The cell's centre goes to the screen through the main camera; the depth is dropped.
            Vector3 s = Camera.main.WorldToScreenPoint(map.GetCellCenterWorld(cell));
            points.Add(new Vector3(s.x, s.y, 0));
        }
        for (int i = 0; i < points.Count; i++)
        {
            Input.mousePosition = points[i];
            // The press registers only on the first cell; the button is held on every cell.
            Input.buttonsDown[button] = i == 0;
            Input.buttonsHeld[button] = true;
            Engine.Frame();
        }
    }

    // ---- the screen ----

    public static string Show()
    {
        var o = new StringBuilder();
        o.AppendLine("== " + SceneManager.GetActiveScene().name + " ==");
        // Only map scenes have a Tilemap, so the main menu prints UI alone.
        Tilemap map = UnityEngine.Object.FindAnyObjectByType<Tilemap>();
        if (map != null) ShowMap(o, map);
        // Root objects only, each printed with its active children; the root named Markers is
        // printed as well, though it has no Canvas.
        foreach (GameObject root in Engine.SceneObjects(true).Where(g => g.transform.parent == null && (g.GetComponent<Canvas>() != null || g.name == "Markers")))
            ShowUI(o, root, 0);
        return o.ToString();
    }

    static void ShowMap(StringBuilder o, Tilemap map)
    {
        // BuildMap always creates a TilemapManager next to the Tilemap, and this line relies on
        // that.
        TilemapManager tileMan = UnityEngine.Object.FindAnyObjectByType<TilemapManager>();
        // The first five colours have fixed symbols; the fifth is the colour of the MountColor
        // object's sprite, as built in BuildMap.
        var chars = new List<(Color color, char c)>
        {
            (Color.white, '.'), (Color.gray, ':'), (Color.black, '#'), (Color.cyan, '+'),
            (tileMan.mountColor.GetComponent<SpriteRenderer>().color, '^'),
        };
        const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        var rows = new List<string>();
        // Top row first, so y grows upwards on screen as it does in the world.
        for (int y = MapHeight - 1; y >= 0; y--)
        {
            var row = new StringBuilder();
            for (int x = 0; x < MapWidth; x++)
            {
                Color c = map.GetColor(new Vector3Int(x, y, 0));
                // Color == allows a tiny difference, so colours within rounding error share one
                // symbol.
                int i = chars.FindIndex(p => p.color == c);
                // Each new colour takes the next letter, counting colours past the fixed five: the
                // first gets A, the second B. After 62 colours the letters repeat.
                if (i < 0) { chars.Add((c, letters[(chars.Count - 5) % letters.Length])); i = chars.Count - 1; }
                row.Append(chars[i].c);
            }
            rows.Add(row.ToString());
        }
        Camera cam = Camera.main;
        o.AppendLine($"map {MapWidth}x{MapHeight}, row y={MapHeight - 1} first; camera at {cam.transform.position}, size {cam.orthographicSize}");
        foreach (string r in rows) o.AppendLine(r);
        o.AppendLine(". white  : gray  # black  + cyan  ^ mountains");
        // One legend line per lettered colour, naming each nation, origin and faith whose colour
        // matches. Index 0 of each list, the None entry, is skipped, and one colour may match
        // several names or none.
        foreach (var (color, c) in chars.Skip(5))
        {
            var names = new List<string>();
            for (int i = 1; i < tileMan.kingdomColors.Count; i++) if (tileMan.kingdomColors[i] == color) names.Add("nation " + tileMan.kingdomNames[i]);
            for (int i = 1; i < tileMan.originColors.Count; i++) if (tileMan.originColors[i] == color) names.Add("origin " + tileMan.originNames[i]);
            for (int i = 1; i < tileMan.faithColors.Count; i++) if (tileMan.faithColors[i] == color) names.Add("faith " + tileMan.faithNames[i]);
            o.AppendLine($"{c} {color} {string.Join(", ", names)}");
        }
    }

    static void ShowUI(StringBuilder o, GameObject g, int depth)
    {
        // Two spaces of indent per level.
        o.Append(' ', depth * 2).Append(g.name);
        // One value per object, in this order: the input field's text in brackets, a slider or
        // scrollbar value, or else any shown text.
        if (g.GetComponent<TMP_InputField>() is TMP_InputField f) o.Append(" [" + f.text + "]");
        else if (g.GetComponent<Slider>() is Slider s) o.Append(" = " + s.value.ToString(CultureInfo.InvariantCulture));
        else if (g.GetComponent<Scrollbar>() is Scrollbar b) o.Append(" = " + b.value.ToString(CultureInfo.InvariantCulture));
        else if (Shown(g) is string text) o.Append(": " + text);
        // Fill is shown only when it differs from 1, for example (fill 0.50).
        if (g.GetComponent<Image>() is Image img && img.fillAmount != 1) o.Append($" (fill {img.fillAmount:F2})");
        if (g.GetComponent<colorPicker>() is colorPicker p) o.Append(" colour " + p.currColor);
        if (g.GetComponent<cityName>() is cityName city) o.Append(" at " + city.worldPos);
        o.AppendLine();
        foreach (Transform child in g.transform)
        {
            // Inactive children and everything beneath them are left out; the root itself was
            // already filtered by SceneObjects.
            if (child.gameObject.activeSelf) ShowUI(o, child.gameObject, depth + 1);
        }
    }

    // ---- the scenes, wired as the editor would hold them ----

    static GameObject UI(string name, GameObject parent, bool active = true, params System.Type[] components)
    {
        // RectTransform goes first in the list, so the GameObject constructor gives the object a
        // RectTransform instead of a plain Transform.
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        // The new object starts as a root; SetParent moves it under the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Activity is set last. Awake does not run here, but only after the whole builder returns.
        go.SetActive(active);
        return go;
    }

    static TMP_Text Label(string name, GameObject parent, string text = "")
    {
        // TextMeshProUGUI, read back through its TMP_Text base, is what Shown and ShowUI display.
        TMP_Text t = UI(name, parent, true, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    static GameObject Button(string name, GameObject parent, string label, UnityAction onClick, bool active = true)
    {
        GameObject go = UI(name, parent, active, typeof(Button));
        // The label is a child named Text with a legacy Text, which PressButton matches.
        UI("Text", go, true, typeof(Text)).GetComponent<Text>().text = label;
        // A null action leaves the button with no listener.
        if (onClick != null) go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>Selecting a field stops the camera and arms its Enter action; leaving it undoes both.</summary>
    static TMP_InputField Field(string name, GameObject parent, escButtons esc, UnityAction start, UnityAction stop, bool active = true)
    {
        TMP_InputField f = UI(name, parent, active, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        // Either action may be null, as it is for RenameInput; the camera is stopped and restarted
        // whatever they are.
        f.onSelect.AddListener(_ => { esc.stopMove(); start?.Invoke(); });
        f.onDeselect.AddListener(_ => { esc.startMove(); stop?.Invoke(); });
        return f;
    }

    static Slider MakeSlider(string name, GameObject parent, float value, UnityAction onChange)
    {
        Slider s = UI(name, parent, true, typeof(Slider)).GetComponent<Slider>();
        // The starting value is set before the listener is added, so building never calls
        // onChange.
        s.value = value;
        // The new value is dropped; onChange gets no argument.
        s.onValueChanged.AddListener(_ => onChange());
        return s;
    }

    /// <summary>
    /// Only non-public instance fields are found; a name that matches none gives null, and the
    /// assignment then throws.
    /// </summary>
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static colorPicker Picker(string name, GameObject parent, string prefix)
    {
        GameObject go = UI(name, parent);
        colorPicker pick = go.AddComponent<colorPicker>();
        // Fills in the colorPicker's private references, with the hue slider calling UpdateSVImage
        // on each change.
        SetPrivate(pick, "hueSlider", MakeSlider(prefix + "Hue", go, 0, pick.UpdateSVImage));
        SetPrivate(pick, "hueImage", UI(prefix + "HueImage", go, true, typeof(RawImage)).GetComponent<RawImage>());
        // The square, at (640, 360) with rect (-50, -50, 100, 100), spans (590, 310) to (690, 410)
        // on screen, which Point's fractions map onto.
        GameObject sv = UI(prefix + "SV", go, true, typeof(RawImage));
        ((RectTransform)sv.transform).rect = new Rect(-50, -50, 100, 100);
        sv.transform.position = new Vector3(640, 360, 0);
        // The square's clicks report back to this picker.
        sv.AddComponent<satValPicker>().colPic = pick;
        SetPrivate(pick, "satValImage", sv.GetComponent<RawImage>());
        SetPrivate(pick, "outputImage", UI(prefix + "Output", go, true, typeof(RawImage)).GetComponent<RawImage>());
        return pick;
    }

    /// <summary>A list slot: a Button, a child Text with the save's name and a child "X" Button.</summary>
    static GameObject SlotPrefab()
    {
        // Built as a root, then taken out of the scene by MakePrefab, so it is never shown,
        // updated or found, only copied by Instantiate.
        GameObject slot = Button("Slot", null, "", null);
        Button("X", slot, "X", null);
        Engine.MakePrefab(slot);
        return slot;
    }

    static void BuildMainMenu()
    {
        // Roots are awakened in creation order after this builder returns: EventSystem,
        // GameManager, then the canvas.
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("GameManager", typeof(GameManager));
        GameObject canvas = UI("Canvas", null, true, typeof(Canvas));
        menuButtons menu = canvas.AddComponent<menuButtons>();
        menu.mainMenuPanel = UI("MainMenu", canvas);
        // Only the main menu panel starts active.
        menu.newGamePanel = UI("NewGamePanel", canvas, false);
        menu.loadGamePanel = UI("LoadGamePanel", canvas, false);
        menu.creditsPanel = UI("CreditsPanel", canvas, false);
        Label("Credits", menu.creditsPanel, "Credits");
        loadData load = menu.loadGamePanel.AddComponent<loadData>();
        load.loadPanel = UI("LoadList", menu.loadGamePanel).transform;
        load.areYouSure = UI("LoadConfirm", menu.loadGamePanel, false);
        load.loadButton = SlotPrefab();
    }

    static void BuildMap()
    {
        GameObject camObj = new GameObject("MainCamera");
        Camera camera = camObj.AddComponent<Camera>();
        camera.orthographicSize = 22;
        camObj.transform.position = new Vector3(MapWidth / 2f, MapHeight / 2f, -10);
        camMovement camMove = camObj.AddComponent<camMovement>();
        new GameObject("EventSystem", typeof(EventSystem));

        GameObject mapObj = new GameObject("Map");
        Tilemap tilemap = mapObj.AddComponent<Tilemap>();
        // One tile instance is placed on every cell of the grid.
        var tile = new TileBase();
        for (int x = 0; x < MapWidth; x++)
            for (int y = 0; y < MapHeight; y++) tilemap.SetTile(new Vector3Int(x, y, 0), tile);
        TilemapManager tileMan = mapObj.AddComponent<TilemapManager>();
        mouseBrush brush = new GameObject("Brush", typeof(SpriteRenderer)).AddComponent<mouseBrush>();
        drawCard card = new GameObject("Cards").AddComponent<drawCard>();
        // A root outside the canvas, so ShowUI skips it; only its sprite colour is used, as the
        // mountain colour.
        GameObject mount = new GameObject("MountColor", typeof(SpriteRenderer));
        mount.GetComponent<SpriteRenderer>().color = new Color(0.55f, 0.45f, 0.3f);

        GameObject canvas = UI("Canvas", null, true, typeof(Canvas));
        escButtons esc = canvas.AddComponent<escButtons>();
        // The same escButtons is handed to camMovement and to every Field, which stop and restart
        // the camera through it.
        camMove.esc = esc;

        card.brush = brush;
        card.tileMan = tileMan;
        // The first card reads NEW NATION, so the nation panel starts shown and the faith panel
        // hidden.
        card.cardText = Label("CardText", canvas, "NEW NATION");
        card.turnText = Label("TurnText", canvas);
        tileMan.modeText = Label("ModeText", canvas);
        brush.colorBar = UI("PowerBar", canvas, true, typeof(Image)).GetComponent<Image>();
        card.NewNationInput = UI("NewNationPanel", canvas);
        card.inputName = Field("NationName", card.NewNationInput, esc, esc.startCreate, esc.stopCreate);
        card.colPic = Picker("NationColor", card.NewNationInput, "Nation");
        card.NewFaithInput = UI("NewFaithPanel", canvas, false);
        card.faithName = Field("FaithName", card.NewFaithInput, esc, esc.startFaith, esc.stopFaith);
        card.faithCol = Picker("FaithColor", card.NewFaithInput, "Faith");

        // The inspector starts hidden, and so do its edit fields and its Unite and Adopt buttons.
        GameObject inspector = brush.inspectorObject = UI("Inspector", canvas, false);
        brush.inspectorColor = new[] { UI("InspectorColor", inspector, true, typeof(Image)).GetComponent<Image>() };
        brush.inspectorName = Label("InspectorName", inspector);
        brush.editNameInput = Field("EditName", inspector, esc, esc.startRenaming, esc.stopRenaming, false);
        brush.inspectorOrigin = Label("InspectorOrigin", inspector);
        brush.tileCountInspector = Label("LandArea", inspector);
        brush.inspectorLeader = Label("InspectorLeader", inspector);
        brush.editLeaderInput = Field("EditLeader", inspector, esc, esc.startLeadering, esc.stopLeadering, false);
        brush.traitText = Label("Traits", inspector);
        brush.inspectorFaith = Label("InspectorFaith", inspector);
        brush.selectButton = Button("SelectButton", inspector, "Select", brush.selectNation);
        brush.uniteButton = Button("UniteButton", inspector, "Unite", brush.uniteNations, false);
        brush.faithButton = Button("AdoptButton", inspector, "Adopt", brush.adoptFaith, false);
        brush.colorEditor = UI("ColorEditor", canvas, false);
        brush.colPic = Picker("EditorColor", brush.colorEditor, "Editor");
        brush.card = card;
        brush.tilemap = tilemap;
        brush.tileMan = tileMan;
        brush.cam = camera;

        tileMan.tilemap = tilemap;
        tileMan.brush = brush;
        tileMan.card = card;
        tileMan.esc = esc;
        // Parallel lists: index 0 of each is a None entry, and where a colour belongs it is white,
        // the blank tile's colour. ShowMap's legend starts at index 1.
        tileMan.kingdomNames = new List<string> { "None" };
        tileMan.originNames = new List<string> { "None" };
        tileMan.kingdomColors = new List<Color> { Color.white };
        tileMan.originColors = new List<Color> { Color.white };
        tileMan.leaderNames = new List<string> { "None" };
        tileMan.leaderTraits = new List<string> { "None" };
        tileMan.terrainTraits = new List<string> { "None" };
        tileMan.faithNames = new List<string> { "None" };
        tileMan.faithColors = new List<Color> { Color.white };
        tileMan.fortLocations = new List<Vector3Int>();
        tileMan.protectedAreas = new List<Vector3Int>();
        tileMan.forts = new List<Forts>();
        tileMan.mountColor = mount;
        // An empty root for fort markers; Show prints it even though it has no Canvas.
        tileMan.markers = new GameObject("Markers");
        tileMan.nameCity = UI("NameCityPanel", canvas, false);
        tileMan.cityNameInput = Field("CityName", tileMan.nameCity, esc, esc.startCitying, esc.stopCitying);
        tileMan.renameObject = UI("RenamePanel", canvas, false);
        tileMan.ReNameInput = Field("RenameInput", tileMan.renameObject, esc, null, null);
        // The fort template: a Background image with a NameTag label. Copies get the cityName's
        // fields remapped to their own parts and fresh events, and Target can find a copy by the
        // text of its NameTag.
        GameObject fort = tileMan.city = new GameObject("Fort");
        cityName fortName = fort.AddComponent<cityName>();
        fortName.nameTag = UI("Background", fort, true, typeof(Image));
        fortName.nameText = Label("NameTag", fortName.nameTag);
        Engine.MakePrefab(fort);

        // The escape menu starts open on the weights menu; the exit, save and load menus are
        // hidden.
        esc.exitObject = UI("EscapeMenu", canvas);
        esc.exitMenu = UI("ExitMenu", esc.exitObject, false);
        esc.weightMenu = UI("WeightsMenu", esc.exitObject);
        esc.saveMenu = UI("SaveMenu", esc.exitObject, false);
        esc.loadMenu = UI("LoadMenu", esc.exitObject, false);
        esc.card = card;
        esc.brush = brush;
        esc.tileMan = tileMan;
        esc.cam = camMove;

        // The same cardWeights is also reachable from TilemapManager.
        cardWeights weights = tileMan.weights = esc.weightMenu.AddComponent<cardWeights>();
        GameObject wm = esc.weightMenu;
        weights.card = card;
        weights.brush = brush;
        weights.esc = esc;
        // Starting weights. MakeSlider sets them before adding listeners, so none of the slider
        // handlers runs while the scene is built.
        weights.leSlider = MakeSlider("LargeExpand", wm, 6, weights.largeExpandSlider);
        weights.meSlider = MakeSlider("MediumExpand", wm, 6, weights.mediumExpandSlider);
        weights.seSlider = MakeSlider("SmallExpand", wm, 6, weights.smallExpandSlider);
        weights.sSlider = MakeSlider("Split", wm, 3, weights.splitSlider);
        weights.ssSlider = MakeSlider("SmallSplit", wm, 3, weights.smallSplitSlider);
        weights.uSlider = MakeSlider("Union", wm, 2, weights.unionSlider);
        weights.nnSlider = MakeSlider("NewNation", wm, 2, weights.newNationSlider);
        weights.nlSlider = MakeSlider("NewLeader", wm, 2, weights.newLeaderSlider);
        weights.bcSlider = MakeSlider("BuildCastle", wm, 1, weights.buildCastleSlider);
        weights.foundSlider = MakeSlider("FoundReligion", wm, 1, weights.FoundSlider);
        weights.adoptSlider = MakeSlider("AdoptReligion", wm, 4, weights.AdoptSlider);
        weights.drawSlider = MakeSlider("DrawAmount", wm, 6000, weights.drawingSlider);
        weights.baronSlider = MakeSlider("Barons", wm, 0, weights.baronNameSlider);
        weights.scroll = UI("Scroll", wm, true, typeof(Scrollbar)).GetComponent<Scrollbar>();

        // Save and load live in the escape menu, each with its own slot template; this loadData is
        // separate from the main menu's.
        saveData save = esc.save = esc.saveMenu.AddComponent<saveData>();
        save.tilemapManager = tileMan;
        save.card = card;
        save.brush = brush;
        save.saveName = Field("SaveName", esc.saveMenu, esc, esc.startSaving, esc.stopSaving);
        save.savePanel = UI("SaveList", esc.saveMenu).transform;
        save.areYouSure = UI("SaveConfirm", esc.saveMenu, false);
        save.saveText = SlotPrefab();

        loadData load = esc.load = esc.loadMenu.AddComponent<loadData>();
        load.loadPanel = UI("LoadList", esc.loadMenu).transform;
        load.areYouSure = UI("LoadConfirm", esc.loadMenu, false);
        load.loadButton = SlotPrefab();
    }
}
