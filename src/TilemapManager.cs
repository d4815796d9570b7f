/*
 * Keeps a record for each map cell of kingdom, origin, leader, faith, terrain and fort cover, and
 * paints the tilemap from those records. On Start it first applies any save held in GameManager,
 * then reads each tile's starting colour to set its terrain. The view modes repaint every cell
 * from one field of the record, while play code changes ownership through SetTile, UniteKingdoms,
 * AdoptFaith and UpdateTileColors. Building a fort is split across BuildFortress and NameCity,
 * which share worldPos and newName, so the name step must follow the build step. Fort cover is
 * rebuilt by UpdateFortressProtection, which marks the tiles of the fort's kingdom that lie within
 * a 20-cell circle.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections.Generic;
using System.Linq;
using TMPro;

/// <summary>
/// Index fields point into the matching name and colour lists, and the view modes treat 0 as unset;
/// terrainIndex is 0, 1 or 2 for white, gray and black starting tiles.
/// </summary>
[System.Serializable]
public class TileData
{
    public int kingdomIndex = 0;
    public int originIndex = 0;
    public Color tileColor = Color.white;
    public Color originColor = Color.white;
    public int leaderIndex = 0;
    public int traitIndex = 0;
    public int terrainTraitIndex;
    public int terrainIndex = 0;
    public bool CityIndex = false;
    /// <summary>
    /// Rebuilt from forts by UpdateFortressProtection and never saved.
    /// </summary>
    public bool isProtected;
    public int faithIndex = 0;
    public Color faithColor = Color.white;
}
/// <summary>
/// location is the marker's world position at the cell centre, not a cell coordinate, and
/// ReNameCity matches forts by this value.
/// </summary>
[System.Serializable]
public class Forts
{
    public Vector3 location;
    public string name;
}
public class TilemapManager : MonoBehaviour
{
    public Tilemap tilemap;
    public mouseBrush brush;
    public drawCard card;
    public cardWeights weights;
    public escButtons esc;
    public TMPro.TMP_Text modeText;

    /// <summary>
    /// Records are created on demand, and the view modes add one for every position in the tilemap
    /// bounds, empty cells included.
    /// </summary>
    public Dictionary<Vector3Int, TileData> tileDataDict = new Dictionary<Vector3Int, TileData>();

    /// <summary>
    /// Indexed by TileData.kingdomIndex; kingdomColors must cover every index in use, or painting
    /// an owned tile throws.
    /// </summary>
    public List<string> kingdomNames;  // Kingdom names
    public List<string> originNames;
    public List<Color> kingdomColors;  // Kingdom colors to match names
    public List<Color> originColors;
    public List<string> leaderNames;  // leader names
    public List<string> leaderTraits;
    public List<string> terrainTraits;
    /// <summary>
    /// Cell coordinates of every fort; BuildFortress and loading recompute the cover for each of
    /// them.
    /// </summary>
    public List<Vector3Int> fortLocations;
    public List<Vector3Int> protectedAreas;
    public List<Forts> forts;

    /// <summary>
    /// The tiles each fort protected last time, kept so that the next recompute for that fort can
    /// clear them first.
    /// </summary>
    public Dictionary<Vector3Int, List<Vector3Int>> fortToProtectedTiles = new Dictionary<Vector3Int, List<Vector3Int>>();

    public List<string> faithNames;
    public List<Color> faithColors;

    /// <summary>
    /// Centre of the cell used by the last BuildFortress; NameCity stores it as the new fort's
    /// location.
    /// </summary>
    private Vector3 worldPos;

    public GameObject mountColor;
    public GameObject city;
    public GameObject markers;
    public GameObject nameCity;
    /// <summary>
    /// Points at the name tag of the marker created most recently; NameCity and ReNameCity write to
    /// it.
    /// </summary>
    public TMPro.TMP_Text newName;
    public TMPro.TMP_InputField cityNameInput;

    public GameObject renameObject;
    public TMPro.TMP_InputField ReNameInput;
    /// <summary>
    /// ReNameCity renames every fort whose location equals this value.
    /// </summary>
    public Vector3 renamePos;

    public void Start()
    {
        modeText.text = "Political Mode";
        // The save is applied before the terrain scan, so the scan sees the colours the load
        // painted; a colour that matches none of the three keeps the loaded terrainIndex.
        if(GameManager.loadedGameData != null)
        {
            ApplyLoadedData(GameManager.loadedGameData);

            // Clear loaded data after application if needed
            GameManager.loadedGameData = null;
        }
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            if (tilemap.HasTile(position))
            {
                Color tileColor = tilemap.GetColor(position);
                TileData data;
                if (!tileDataDict.TryGetValue(position, out data))
                {
                    data = new TileData();
                    tileDataDict[position] = data;
                }

                // Terrain comes from the tile's colour; a colour other than white, gray or black
                // leaves terrainIndex unchanged, which is 0 for a new record.
                if (tileColor == Color.white)
                {
                    data.terrainIndex = 0;
                }

                if (tileColor == Color.gray)
                {
                    data.terrainIndex = 1;
                }

                if (tileColor == Color.black)
                {
                    data.terrainIndex = 2;
                    // Black marks mountains, and the tile is then given mountColor's sprite
                    // colour, so the detection colour never shows.
                    tilemap.SetColor(position, mountColor.GetComponent<SpriteRenderer>().color);
                }
            }
        }
    }

    public void Update()
    {
    }

    /// <summary>
    /// Restores a saved game into this manager and into card, brush and weights; it runs only from
    /// Start and only when GameManager holds data.
    /// </summary>
    private void ApplyLoadedData(GameSaveData loadedData)
    {
        weights.gameObject.SetActive(false);
        foreach (var tileSaveData in loadedData.tiles)
        {
            Vector3Int position = tileSaveData.position;
            TileData data;
            if (!tileDataDict.TryGetValue(position, out data))
            {
                data = new TileData();
                tileDataDict[position] = data;
            }

            data.kingdomIndex = tileSaveData.kingdomIndex;
            data.originIndex = tileSaveData.originIndex;
            data.tileColor = tileSaveData.tileColor;
            data.originColor = tileSaveData.originColor;
            data.leaderIndex = tileSaveData.leaderIndex;
            data.traitIndex = tileSaveData.traitIndex;
            data.terrainTraitIndex = tileSaveData.terrainTraitIndex;
            data.terrainIndex = tileSaveData.terrainIndex;
            data.CityIndex = tileSaveData.CityIndex;
            data.faithIndex = tileSaveData.faithIndex;
            data.faithColor = tileSaveData.faithColor;

            // Unowned tiles get their terrain colour; owned tiles are then painted over with their
            // saved kingdom colour, so a load starts in the political look.
            if (data.terrainIndex == 0)
            {
                tilemap.SetColor(position, Color.white);
            }
            if (data.terrainIndex == 1)
            {
                tilemap.SetColor(position, Color.gray);
            }
            if (data.terrainIndex == 2)
            {
                tilemap.SetColor(position, mountColor.GetComponent<SpriteRenderer>().color);
            }

            if (data.kingdomIndex > 0)
            {
                tilemap.SetColor(position, data.tileColor);
            }
        }

        // The deck is replaced, and each known card name moves its weight slider to match; a name
        // no branch matches is kept but has no slider.
        card.allCards.Clear();
        foreach(var cardData in loadedData.cards)
        {
            Card restore = new Card
            {
                cardName = cardData.cardName,
                weight = cardData.weight
            };

            card.allCards.Add(restore);

            if(restore.cardName == "Adopt Religion")
            {
                weights.adoptSlider.value = restore.weight;
            }
            if (restore.cardName == "Found Religion")
            {
                weights.foundSlider.value = restore.weight;
            }
            if (restore.cardName == "Large Expand")
            {
                weights.leSlider.value = restore.weight;
            }
            if (restore.cardName == "Medium Expand")
            {
                weights.meSlider.value = restore.weight;
            }
            if (restore.cardName == "Small Expand")
            {
                weights.seSlider.value = restore.weight;
            }
            if (restore.cardName == "Split")
            {
                weights.sSlider.value = restore.weight;
            }
            if (restore.cardName == "Small Split")
            {
                weights.ssSlider.value = restore.weight;
            }
            if (restore.cardName == "New Nation")
            {
                weights.nnSlider.value = restore.weight;
            }
            if (restore.cardName == "Union")
            {
                weights.uSlider.value = restore.weight;
            }
            if (restore.cardName == "New Leader")
            {
                weights.nlSlider.value = restore.weight;
            }
            if (restore.cardName == "Build Castle")
            {
                weights.bcSlider.value = restore.weight;
            }
        }

        // Markers are placed at the saved world positions and appended to the existing forts list.
        foreach(var fortData in loadedData.forts)
        {
            Forts fort = new Forts
            {
                location = fortData.location,
                name = fortData.name
            };

            forts.Add(fort);

            GameObject newCity = Instantiate(city, fort.location, Quaternion.identity);
            newCity.transform.SetParent(markers.transform, true);
            newCity.GetComponent<cityName>().worldPos = fort.location;
            newCity.GetComponent<cityName>().tileMan = gameObject.GetComponent<TilemapManager>();
            newCity.GetComponent<cityName>().renameObject = renameObject;

            newCity.transform.Find("Background").Find("NameTag").gameObject.GetComponent<TextMeshProUGUI>().text = fort.name;

        }

        // Each name and colour list is replaced by a new list sized to the saved count.
        kingdomNames = new List<string>(loadedData.kingdoms.Count);
        kingdomColors = new List<Color>(loadedData.kingdoms.Count);
        for (int i = 0; i < loadedData.kingdoms.Count; i++)
        {
            kingdomNames.Add(loadedData.kingdoms[i].kingdomName);
            kingdomColors.Add(loadedData.kingdoms[i].kingdomColor);
        }

        leaderNames = new List<string>(loadedData.leaders.Count);
        leaderTraits = new List<string>(loadedData.leaders.Count);
        terrainTraits = new List<string>(loadedData.leaders.Count);
        for (int i = 0; i < loadedData.leaders.Count; i++)
        {
            leaderNames.Add(loadedData.leaders[i].leaderName);
            leaderTraits.Add(loadedData.leaders[i].trait);
            terrainTraits.Add(loadedData.leaders[i].terrain);
        }

        originNames = new List<string>(loadedData.origins.Count);
        originColors = new List<Color>(loadedData.origins.Count);
        for (int i = 0; i < loadedData.origins.Count; i++)
        {
            originNames.Add(loadedData.origins[i].originName);
            originColors.Add(loadedData.origins[i].originColor);
        }

        faithNames = new List<string>(loadedData.faith.Count);
        faithColors = new List<Color>(loadedData.faith.Count);
        for (int i = 0; i < loadedData.faith.Count; i++)
        {
            faithNames.Add(loadedData.faith[i].faithName);
            faithColors.Add(loadedData.faith[i].faithColor);
        }

        card.cardName = loadedData.cardName;
        card.isCreated = loadedData.isCreated;
        brush.colorPower = loadedData.colorPower;
        brush.maxPower = loadedData.maxPower;
        brush.normalPower = loadedData.normalPower;
        weights.drawSlider.value = brush.normalPower;
        brush.selectedNation = loadedData.selectedNation;
        brush.selectedFaith = loadedData.selectedFaith;
        brush.selectedOrigin = loadedData.selectedOrigin;
        brush.pickedLeader = loadedData.pickedLeader;
        brush.splitNation = loadedData.splitNation;
        card.hasUnited = loadedData.hasUnited;
        card.isBuilt = loadedData.isBuilt;
        // fortLocations becomes the loaded list itself; each fort then protects nearby tiles of
        // the kingdom that owns its cell, and a fort whose cell has no record is skipped.
        fortLocations = loadedData.fortLocations;

        foreach (Vector3Int fortPosition in fortLocations)
        {
            TileData data;
            if (tileDataDict.TryGetValue(fortPosition, out data))
            {
                int fortKingdomIndex = data.kingdomIndex;
                UpdateFortressProtection(fortPosition, fortKingdomIndex);
            }
        }

        // A null card name falls back to New Nation before ReDraw runs.
        if (card.cardName == null)
        {
            card.cardName = "New Nation";
        }

        card.ReDraw();

        // Set after ReDraw, so the saved turn state is the final value even if ReDraw changes
        // these fields.
        card.nextTurn = loadedData.nextTurn;
        card.turnCount = loadedData.turns;

        // An empty saved deck gets the nine default cards with a total weight of 20
        // (4+4+4+2+2+1+1+1+1); the sliders are not updated for these.
        if (card.allCards.Count == 0)
        {
            card.allCards.Add(new Card { cardName = "Large Expand", weight = 4f});
            card.allCards.Add(new Card { cardName = "Medium Expand", weight = 4f});
            card.allCards.Add(new Card { cardName = "Small Expand", weight = 4f});
            card.allCards.Add(new Card { cardName = "Split", weight = 2f});
            card.allCards.Add(new Card { cardName = "Small Split", weight = 2f});
            card.allCards.Add(new Card { cardName = "Union", weight = 1f});
            card.allCards.Add(new Card { cardName = "New Nation", weight = 1f});
            card.allCards.Add(new Card { cardName = "New Leader", weight = 1f });
            card.allCards.Add(new Card { cardName = "Build Castle", weight = 1f });
        }

    }

    /// <summary>
    /// Repaints every tile from its record: kingdomIndex 1 or more uses kingdomColors at that index
    /// (kingdomIndex 3 takes kingdomColors[3]), and index 0 falls back to the terrain colour.
    /// </summary>
    public void politicalMode()
    {
        modeText.text = "Political Mode";
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            TileData data;
            // Adding records here means every position in the bounds, with or without a tile, is
            // in tileDataDict afterwards, and later saves include those records.
            if (!tileDataDict.TryGetValue(position, out data))
            {
                data = new TileData();
                tileDataDict[position] = data;
            }
            if (tilemap.HasTile(position))
            {
                if (data.kingdomIndex >= 1)
                {
                    tilemap.SetColor(position, kingdomColors[data.kingdomIndex]);
                }
                else
                {
                    if (data.terrainIndex == 0)
                    {
                        tilemap.SetColor(position, Color.white);
                    }
                    if (data.terrainIndex == 1)
                    {
                        tilemap.SetColor(position, Color.gray);
                    }
                    if (data.terrainIndex == 2)
                    {
                        tilemap.SetColor(position, mountColor.GetComponent<SpriteRenderer>().color);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like politicalMode but reads originIndex and originColors, so origin ownership is
    /// shown on the same terrain fallback.
    /// </summary>
    public void originMode()
    {
        modeText.text = "Origin Mode";
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            TileData data;
            if (!tileDataDict.TryGetValue(position, out data))
            {
                data = new TileData();
                tileDataDict[position] = data;
            }
            if (tilemap.HasTile(position))
            {
                if (data.originIndex >= 1)
                {
                    tilemap.SetColor(position, originColors[data.originIndex]);
                }
                else
                {
                    if (data.terrainIndex == 0)
                    {
                        tilemap.SetColor(position, Color.white);
                    }
                    if (data.terrainIndex == 1)
                    {
                        tilemap.SetColor(position, Color.gray);
                    }
                    if (data.terrainIndex == 2)
                    {
                        tilemap.SetColor(position, mountColor.GetComponent<SpriteRenderer>().color);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows only fort cover: protected tiles are cyan and all others gray, whatever their terrain
    /// or owner.
    /// </summary>
    public void fortMode()
    {
        modeText.text = "Fort Mode";
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            TileData data;
            if (!tileDataDict.TryGetValue(position, out data))
            {
                data = new TileData();
                tileDataDict[position] = data;
            }
            if (tilemap.HasTile(position))
            {
                if (data.isProtected == true)
                {
                    tilemap.SetColor(position, Color.cyan);
                }
                else
                {
                    tilemap.SetColor(position, Color.gray);
                }
            }
        }
    }

    /// <summary>
    /// Works like politicalMode but reads faithIndex and faithColors, which is how AdoptFaith's
    /// changes become visible.
    /// </summary>
    public void faithMode()
    {
        modeText.text = "Faith Mode";
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            TileData data;
            if (!tileDataDict.TryGetValue(position, out data))
            {
                data = new TileData();
                tileDataDict[position] = data;
            }
            if (tilemap.HasTile(position))
            {
                if (data.faithIndex >= 1)
                {
                    tilemap.SetColor(position, faithColors[data.faithIndex]);
                }
                else
                {
                    if (data.terrainIndex == 0)
                    {
                        tilemap.SetColor(position, Color.white);
                    }
                    if (data.terrainIndex == 1)
                    {
                        tilemap.SetColor(position, Color.gray);
                    }
                    if (data.terrainIndex == 2)
                    {
                        tilemap.SetColor(position, mountColor.GetComponent<SpriteRenderer>().color);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overwrites one cell's ownership and paints it in its kingdom colour at once, whatever view
    /// is showing; originColor and faithColor keep their old values.
    /// </summary>
    public void SetTile(Vector3Int tilePosition, int kingdomIndex, int originIndex, int leaderIndex, int faithIndex)
    {
        TileData data;
        if (!tileDataDict.TryGetValue(tilePosition, out data))
        {
            data = new TileData();
            tileDataDict[tilePosition] = data;
        }
        data.originIndex = originIndex;
        data.kingdomIndex = kingdomIndex;
        data.tileColor = kingdomColors[kingdomIndex];
        data.leaderIndex = leaderIndex;
        data.faithIndex = faithIndex;
        tilemap.SetColor(tilePosition, data.tileColor);
    }

    /// <summary>
    /// Moves every record of sourceKingdom inside the tilemap bounds to targetKingdom through
    /// SetTile, which also sets the leader and faith. The card flags are set once after the loop,
    /// even when no tile matched.
    /// </summary>
    public void UniteKingdoms(int sourceKingdom, int targetKingdom, int originKingdom, int uniteLeader, int uniteFaith)
    {
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            if (tileDataDict.TryGetValue(position, out TileData data) && data.kingdomIndex == sourceKingdom)
            {
                data.originIndex = originKingdom;
                data.kingdomIndex = targetKingdom;
                SetTile(position, targetKingdom, originKingdom, uniteLeader, uniteFaith);
                tilemap.SetColor(position, kingdomColors[targetKingdom]);
            }
        }

        card.isUniting = false;
        card.hasUnited = true;
        card.nextTurn = true;
    }

    /// <summary>
    /// Only faithIndex changes, and nothing is repainted until faithMode runs. The card flags are
    /// set even when the kingdom owns no tiles.
    /// </summary>
    public void AdoptFaith(int adoptingKingdom, int adoptedFaith)
    {
        foreach (var position in tilemap.cellBounds.allPositionsWithin)
        {
            if (tileDataDict.TryGetValue(position, out TileData data) && data.kingdomIndex == adoptingKingdom)
            {
                data.faithIndex = adoptedFaith;
            }
        }

        card.isUniting = false;
        card.hasUnited = true;
        card.nextTurn = true;
    }



    /// <summary>
    /// Counts records, not painted tiles; for index 0 this includes the empty cells that the view
    /// modes added.
    /// </summary>
    public int GetTileCountForKingdom(int kingdomIndex)
    {
        int count = 0;
        foreach (var data in tileDataDict.Values)
        {
            if (data.kingdomIndex == kingdomIndex)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Repaints at once, but politicalMode reads kingdomColors rather than tileColor, so the new
    /// colour survives a mode switch only if kingdomColors holds it too.
    /// </summary>
    public void UpdateTileColors(int kingdomIndex, Color newColor)
    {
        foreach (var kvp in tileDataDict)
        {
            Vector3Int tilePosition = kvp.Key;
            TileData tileData = kvp.Value;

            if (tileData.kingdomIndex == kingdomIndex)
            {
                tileData.tileColor = newColor;
                tilemap.SetColor(tilePosition, newColor);
            }
        }
    }

    /// <summary>
    /// Starts a fort: places its marker, opens the naming panel, pauses the brush and escape
    /// handling, and recomputes fort cover. NameCity must run next to record the fort.
    /// </summary>
    public void BuildFortress(Vector3Int tilePosition)
    {
        TileData data;
        if (!tileDataDict.TryGetValue(tilePosition, out data))
        {
            data = new TileData();
            tileDataDict[tilePosition] = data;
        }

        worldPos = tilemap.CellToWorld(tilePosition);
        // Adding half a cell turns the cell corner into its centre: with unit cells and the grid
        // at the origin, cell (3,4,0) becomes (3.5,4.5,0).
        worldPos += tilemap.cellSize / 2f;
        // Stays off until NameCity or ReNameCity turns it back on.
        esc.enabled = false;
        data.CityIndex = true;

        GameObject newCity = Instantiate(city, worldPos, Quaternion.identity);
        newCity.GetComponent<cityName>().worldPos = worldPos;
        newCity.GetComponent<cityName>().tileMan = gameObject.GetComponent<TilemapManager>();
        newCity.GetComponent<cityName>().renameObject = renameObject;
        newCity.transform.SetParent(markers.transform, true);

        nameCity.SetActive(true);

        brush.selectedNation = 0;

        // The fort is listed before the recompute so that its own cover is included.
        fortLocations.Add(tilePosition);

        GameObject nameTag = newCity.transform.Find("Background").Find("NameTag").gameObject;
        newName = nameTag.GetComponent<TextMeshProUGUI>();

        // Every fort is recomputed, not only the new one. A recompute clears that fort's old
        // tiles, which may also lie in another fort's circle, so the final cover follows list
        // order.
        foreach (Vector3Int tilePos in fortLocations)
        {
            if (!tileDataDict.TryGetValue(tilePos, out data))
            {
                data = new TileData();
                tileDataDict[tilePos] = data;
            }

            int fortKingdomIndex = data.kingdomIndex;
            UpdateFortressProtection(tilePos, fortKingdomIndex);
        }
        // NameCity restarts inspectNation, so the brush stays paused while the name panel is open.
        brush.StopCoroutine(brush.currCoroutine);
        print("BUILT");
    }

    /// <summary>
    /// Relies on the newName and worldPos set by the last BuildFortress: it writes the typed name
    /// on that marker and records the fort there.
    /// </summary>
    public void NameCity()
    {
        newName.text = cityNameInput.text;
        nameCity.SetActive(false);

        forts.Add(new Forts
        {
            location = worldPos,
            name = newName.text
        });

        cityNameInput.text = null;
        card.nextTurn = true;

        esc.enabled = true;
        card.isBuilt = true;
        brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
    }

    /// <summary>
    /// Writes the typed name to the tag newName points at, and renames every fort whose location
    /// equals renamePos by Vector3 equality, which allows a tiny tolerance; with no match the list
    /// is unchanged.
    /// </summary>
    public void ReNameCity()
    {
        newName.text = ReNameInput.text;

        foreach (Forts fort in forts)
        {
            if (fort.location == renamePos)
            {
                fort.name = newName.text;
            }
        }

        renameObject.SetActive(false);

        ReNameInput.text = null;

        esc.enabled = true;
    }

    /// <summary>
    /// Scans the square of side 2*radius+1 around the centre and keeps the cells within Euclidean
    /// distance radius, giving a filled circle. With radius 20, offset (12,16) is exactly 20 away
    /// and kept, while (15,15) is about 21.2 away and dropped.
    /// </summary>
    private IEnumerable<Vector3Int> GetTilesInRadius(Vector3Int centerTile, int radius)
    {
        List<Vector3Int> tilesInRadius = new List<Vector3Int>();
        for (int x = -radius; x <= radius; x++)
        {
            for (int y = -radius; y <= radius; y++)
            {
                Vector3Int offset = new Vector3Int(x, y, 0);
                if (Vector3Int.Distance(centerTile, centerTile + offset) <= radius)
                {
                    tilesInRadius.Add(centerTile + offset);
                }
            }
        }
        return tilesInRadius;
    }

    /// <summary>
    /// Protects only records of newKingdomIndex inside the circle: a fort on a kingdom 2 cell
    /// covers nearby kingdom 2 tiles and leaves kingdom 5 tiles uncovered, while a fort on an
    /// unowned cell covers unowned records.
    /// </summary>
    public void UpdateFortressProtection(Vector3Int fortPosition, int newKingdomIndex)
    {
        int radius = 20;
        // Unprotect tiles from the previous kingdom
        if (fortToProtectedTiles.TryGetValue(fortPosition, out var previousTiles))
        {
            foreach (var tilePosition in previousTiles)
            {
                // A tile that is also in another fort's list is cleared here as well, until that
                // fort is recomputed.
                if (tileDataDict.TryGetValue(tilePosition, out var tileData))
                {
                    tileData.isProtected = false;
                }
            }
        }

        // Find tiles within the radius that belong to the new kingdom
        var tilesInRadius = GetTilesInRadius(fortPosition, radius)
            .Where(tile => tileDataDict.TryGetValue(tile, out var tileData) && tileData.kingdomIndex == newKingdomIndex)
            .ToList();

        // Protect new tiles within the radius that belong to the new kingdom
        foreach (var tilePosition in tilesInRadius)
        {
            // The filter already required a record, so this lookup always succeeds.
            if (tileDataDict.TryGetValue(tilePosition, out var tileData))
            {
                tileData.isProtected = true;
            }
        }

        // Update the dictionary with the new set of protected tiles
        fortToProtectedTiles[fortPosition] = tilesInRadius;
    }
}
