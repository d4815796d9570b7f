/*
 * Lists, writes and deletes named saves as JSON files in Application.persistentDataPath, and shows
 * one UI slot per file. SaveGame copies the live state of the card, brush and tilemap objects into
 * a GameSaveData and rewrites the slot list afterwards. Deleting takes two steps: a slot's X
 * button only stages that file's path and opens a confirmation panel. DeleteSave then removes the
 * staged file, and Cancel drops it. Every change ends by rebuilding the whole list from the
 * directory, so the panel always mirrors the files on disk.
 */
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class saveData : MonoBehaviour
{
    public TilemapManager tilemapManager;
    private string saveFilePath;
    private string fileName;
    public TMP_InputField saveName;
    public Transform savePanel;
    /// <summary>
    /// Used for listing and deleting; SaveGame appends the same ".json" text itself.
    /// </summary>
    private string fileExtension = ".json";
    public GameObject saveText;
    private string saveDirectory;
    public drawCard card;
    public mouseBrush brush;
    /// <summary>
    /// Staged by pressX and read by DeleteSave, so a deletion always acts on the file chosen most
    /// recently.
    /// </summary>
    private string filePath;
    public GameObject areYouSure;

    private void Awake()
    {
        // Must be set before DisplaySaveFiles, because GetSaveFiles reads it to find the files.
        saveDirectory = Application.persistentDataPath;
        DisplaySaveFiles();
    }

    public void DisplaySaveFiles()
    {
        // Old slots are removed first so that repeated refreshes do not stack duplicates; Destroy
        // takes effect at the end of the frame.
        ClearSaveFileList();

        List<string> saveFiles = GetSaveFiles();
        foreach (string fileName in saveFiles)
        {
            // The slot prefab needs a Text somewhere below it and a child named "X" with a Button,
            // or these lookups fail.
            GameObject saveSlot = Instantiate(saveText, savePanel);
            saveSlot.GetComponentInChildren<Text>().text = fileName;

            // Each loop pass gets its own fileName variable, so every button stages its own file.
            saveSlot.transform.Find("X").gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                pressX(fileName);
            });
        }
    }

    private void ClearSaveFileList()
    {
        foreach (Transform child in savePanel)
        {
            Destroy(child.gameObject);
        }
    }

    public List<string> GetSaveFiles()
    {
        List<string> saveFiles = new List<string>();

        // A missing directory gives an empty list, and the panel is then left empty.
        if (Directory.Exists(saveDirectory))
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(saveDirectory);
            FileInfo[] files = directoryInfo.GetFiles("*" + fileExtension);

            foreach (FileInfo file in files)
            {
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file.Name);
                saveFiles.Add(fileNameWithoutExtension);
            }
        }

        return saveFiles;
    }

    public void SaveGame()
    {
        // The leading slash is needed because the name is joined to persistentDataPath by plain
        // string concatenation.
        fileName = "/" + Path.GetFileName(saveName.text);

        GameSaveData data = new GameSaveData();
        data.map = SceneManager.GetActiveScene().name;
        data.turns = card.turnCount;
        data.cardName = card.cardName;
        data.isCreated = card.isCreated;
        data.colorPower = brush.colorPower;
        data.maxPower = brush.maxPower;
        data.normalPower = brush.normalPower;
        data.selectedNation = brush.selectedNation;
        data.selectedFaith = brush.selectedFaith;
        data.selectedOrigin = brush.selectedOrigin;
        data.pickedLeader = brush.pickedLeader;
        data.splitNation = brush.splitNation;
        data.hasUnited = card.hasUnited;
        data.isBuilt = card.isBuilt;
        data.nextTurn = card.nextTurn;
        // This stores a reference to the manager's own list, which is serialized as it stands when
        // the file is written.
        data.fortLocations = tilemapManager.fortLocations;

        for (int i = 0; i < card.allCards.Count; i++)
        {
            CardSaveData cardSaveData = new CardSaveData
            {
                cardName = card.allCards[i].cardName,
                weight = card.allCards[i].weight
            };
            data.cards.Add(cardSaveData);
        }

        for (int i = 0; i < tilemapManager.forts.Count; i++)
        {
            FortSaveData newFort = new FortSaveData
            {
                location = tilemapManager.forts[i].location,
                name = tilemapManager.forts[i].name
            };
            data.forts.Add(newFort);
        }

        // Every record is written, including those the view modes create for cells without a tile;
        // isProtected is not stored, because loading rebuilds it from fortLocations.
        foreach (var tileData in tilemapManager.tileDataDict)
        {
            TileSaveData tileSaveData = new TileSaveData
            {
                position = tileData.Key,
                kingdomIndex = tileData.Value.kingdomIndex,
                originIndex = tileData.Value.originIndex,
                tileColor = tileData.Value.tileColor,
                originColor = tileData.Value.originColor,
                leaderIndex = tileData.Value.leaderIndex,
                traitIndex = tileData.Value.traitIndex,
                terrainTraitIndex = tileData.Value.terrainTraitIndex,
                terrainIndex = tileData.Value.terrainIndex,
                CityIndex = tileData.Value.CityIndex,
                faithIndex = tileData.Value.faithIndex,
                faithColor = tileData.Value.faithColor
            };
            data.tiles.Add(tileSaveData);
        }

        // kingdomColors is read at the same index as kingdomNames, so it must be at least as long.
        for (int i = 0; i < tilemapManager.kingdomNames.Count; i++)
        {
            KingdomSaveData kingdomSaveData = new KingdomSaveData
            {
                kingdomName = tilemapManager.kingdomNames[i],
                kingdomColor = tilemapManager.kingdomColors[i]
            };
            data.kingdoms.Add(kingdomSaveData);
        }

        // The three leader lists are parallel, and each index is one leader.
        for (int i = 0; i < tilemapManager.leaderNames.Count; i++)
        {
            LeaderSaveData leaderSaveData = new LeaderSaveData
            {
                leaderName = tilemapManager.leaderNames[i],
                trait = tilemapManager.leaderTraits[i],
                terrain = tilemapManager.terrainTraits[i]
            };
            data.leaders.Add(leaderSaveData);
        }

        for (int i = 0; i < tilemapManager.originNames.Count; i++)
        {
            OriginSaveData originSaveData = new OriginSaveData
            {
                originName = tilemapManager.originNames[i],
                originColor = tilemapManager.originColors[i]
            };
            data.origins.Add(originSaveData);
        }

        for (int i = 0; i < tilemapManager.faithNames.Count; i++)
        {
            FaithSaveData faithSaveData = new FaithSaveData
            {
                faithName = tilemapManager.faithNames[i],
                faithColor = tilemapManager.faithColors[i]
            };
            data.faith.Add(faithSaveData);
        }

        saveFilePath = Application.persistentDataPath + fileName + ".json";
        string json = JsonUtility.ToJson(data, true);
        // A save with the same name replaces the earlier file.
        File.WriteAllText(saveFilePath, json);

        saveName.text = null;

        DisplaySaveFiles();
        Debug.Log("Game saved!");
    }

    public void pressX(string fileName)
    {
        // Nothing is deleted yet; the confirmation panel decides through DeleteSave or Cancel.
        filePath = Path.Combine(saveDirectory, fileName + fileExtension);
        areYouSure.SetActive(true);
    }

    public void DeleteSave()
    {
        // Removes the file staged by the last pressX, then refreshes the slots.
        File.Delete(filePath);
        areYouSure.SetActive(false);
        DisplaySaveFiles();
    }

    public void Cancel()
    {
        // Clears the staged path so that a later DeleteSave cannot reuse it.
        filePath = null;
        areYouSure.SetActive(false);
    }
}
