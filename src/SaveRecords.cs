/*
 * Plain serializable records that saveData's SaveGame fills from the live tile, kingdom, leader,
 * origin, faith, card and fort state and writes out as one JSON file through JsonUtility; they
 * hold values only and carry no logic.
 */
using Unity.VisualScripting;
using UnityEngine;


[System.Serializable]
public class TileSaveData
{
    public Vector3Int position;
    public int kingdomIndex;
    public int originIndex;
    public Color tileColor;    
    public Color originColor;  
    public int leaderIndex;
    public int traitIndex; 
    public int terrainTraitIndex;
    public int terrainIndex;
    public bool CityIndex;
    public int faithIndex;
    public Color faithColor;
}
[System.Serializable]
public class KingdomSaveData
{
    public string kingdomName;
    public Color kingdomColor;
}
[System.Serializable]
public class OriginSaveData
{
    public string originName;
    public Color originColor;
    
}
[System.Serializable]
public class FaithSaveData
{
    public string faithName;
    public Color faithColor;
    
}
[System.Serializable]
public class LeaderSaveData
{
    /// <summary>
    /// The trait and terrain are kept as strings, copied from the leaderTraits and terrainTraits
    /// lists at the same index as the leader name.
    /// </summary>
    public string leaderName;
    public string trait;
    public string terrain;
}
[System.Serializable]
public class CardSaveData
{
    public string cardName;
    public float weight;
}
[System.Serializable]
public class FortSaveData
{
    public Vector3 location;
    public string name;
}
