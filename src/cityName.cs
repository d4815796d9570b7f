/*
 * Shows or hides a city's name tag and starts renaming it. ShowName flips a flag that Update
 * applies to the tag every frame. Rename hands this label and its world position to TilemapManager
 * and opens the rename object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cityName : MonoBehaviour
{
    public GameObject nameTag;
    public TMP_Text nameText;
    public GameObject renameObject;
    public TilemapManager tileMan;
    public Vector3 worldPos;
    public bool isPressed = true;
    void Start()
    {
        
    }

    void Update()
    {
        if(isPressed == true){
            nameTag.SetActive(true);
        }
        if(isPressed == false){
            nameTag.SetActive(false);
        }
    }

    public void ShowName(){
        isPressed = !isPressed;
    }
    public void Rename(){
        tileMan.newName = nameText;
        tileMan.renamePos = worldPos;
        renameObject.SetActive(true);
        tileMan.esc.enabled = false;
    }
}
