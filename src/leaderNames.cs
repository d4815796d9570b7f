/*
 * Component exposing a default list of twelve leader names, editable in the Unity Inspector.
 */
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
[System.Serializable]

public class leaderNames : MonoBehaviour
{
    public List<string> leaderName = new List<string>{"Alexander", "John", "Charles", "Elizabeth", "Louis", "Mary", "Robert",
    "Cleopatra", "Boudicca", "Atilla", "Maria", "Augustus"};
}
