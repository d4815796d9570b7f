/*
 * Static field that lets loaded save data outlive the scene that loaded it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameSaveData loadedGameData;

    
    
}
