/*
 * Holds one saved game as plain serializable fields and lists that JsonUtility turns into JSON;
 * saveData fills it from the running game and TilemapManager reads it back when a save is applied.
 * Names, colours and traits are stored as lists whose positions match the index numbers kept on
 * each tile.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameSaveData
{
    // Tile data
    public List<TileSaveData> tiles = new List<TileSaveData>();
    public List<KingdomSaveData> kingdoms = new List<KingdomSaveData>();
    public List<OriginSaveData> origins = new List<OriginSaveData>();
    public List<LeaderSaveData> leaders = new List<LeaderSaveData>();
    public bool nextTurn;
    // Fortress locations
    public List<Vector3Int> fortLocations = new List<Vector3Int>();
    // Card State
    public bool hasUnited;
    public int splitNation;
    public bool isCreated;
    public string cardName;
    // Other misc saved data
    public List<CardSaveData> cards = new List<CardSaveData>();
    public int selectedNation;
    public int selectedFaith;
    public int selectedOrigin;
    public int pickedLeader;
    public List<FortSaveData> forts = new List<FortSaveData>();
    public float colorPower;
    public float maxPower;
    public float normalPower;
    public int turns;
    public string map;
    public bool isBuilt;
    public List<FaithSaveData> faith = new List<FaithSaveData>();
}
