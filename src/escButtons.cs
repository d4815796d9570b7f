/*
 * Runs the in-game pause menu and sends the Enter key to whichever text-entry action is pending.
 * UI buttons call the start/stop methods to set mode flags. When isTyping is set and Return is
 * pressed, Update runs the action for every flag that is true and then clears that flag. Escape
 * toggles hitEscape, and the pause overlay is shown while it is true. While it is false, the
 * overlay is hidden and the submenus are reset so the exit menu is the page shown next time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
public class escButtons : MonoBehaviour
{
    public GameObject exitObject;
    public GameObject exitMenu;
    public GameObject saveMenu;
    public GameObject loadMenu;
    public GameObject weightMenu;
    public loadData load;
    public camMovement cam;
    public bool isTyping;
    public bool isCreating = false;
    public bool isRenaming = false;
    public bool isLeadering = false;
    public bool isSaving = false;
    public bool isCitying = false;
    public bool isFaithing = false;
    public drawCard card;
    public mouseBrush brush;
    public saveData save;
    public TilemapManager tileMan; 

    /// <summary>
    /// Starts true, so the overlay is shown from the first frame until Resume or Escape clears it.
    /// </summary>
    public bool hitEscape = true;
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)){
            hitEscape = !hitEscape;
        }
        if(hitEscape){
            exitObject.SetActive(true);
        }
        else{
            // This branch runs every frame, so while the menu is closed the submenus are kept
            // hidden and exitMenu stays the default page.
            exitObject.SetActive(false);
            exitMenu.SetActive(true);
            saveMenu.SetActive(false);
            loadMenu.SetActive(false);
            weightMenu.SetActive(false);
        }
        // The flags are checked one by one, so if several are set, a single Return runs each of
        // their actions in the order below; isTyping is cleared either way.
        if(isTyping && Input.GetKeyDown(KeyCode.Return))
        {
            if(isCreating){
            card.NewNation();
            isCreating = false;
            }
            if(isFaithing){
            card.NewFaith();
            isFaithing = false;
            }
            if(isRenaming){
                brush.editNationNameButton();
                isRenaming = false;
            }
            if(isLeadering){    
                brush.editLeaderButton();
                isLeadering = false;
            }
            if(isSaving){
                save.SaveGame();
                isSaving = false;
            }
            if(isCitying){
                tileMan.NameCity();
                isCitying = false;
            }
            print("ENTER");
            isTyping = false;
        }
    }
    /// <summary>
    /// Marks that text is being typed, so the next Return is handled as a submit by Update.
    /// </summary>
    public void stopMove(){
        isTyping = true;
    }
    public void startMove(){
        isTyping = false;
    }
    public void startCreate(){
        isCreating = true;
    }
    public void stopCreate(){
        isCreating = false;
    }
    public void startFaith(){
        isFaithing = true;
    }
    public void stopFaith(){
        isFaithing = false;
    }
    public void startRenaming(){
        isRenaming = true;
    }
    public void stopRenaming(){
        isRenaming = false;
    }
    public void startLeadering(){
        isLeadering = true;
    }
    public void stopLeadering(){
        isLeadering = false;
    }
    public void startSaving(){
        isSaving = true;
    }
    public void stopSaving(){
        isSaving = false;
    }
    public void startCitying(){
        isCitying = true;
    }
    public void stopCitying(){
        isCitying = false;
    }
    public void Weights(){
        weightMenu.SetActive(true);
        exitMenu.SetActive(false);
    }
    /// <summary>
    /// The overlay is hidden by Update on the next frame, which also resets the submenus.
    /// </summary>
    public void Resume(){
        hitEscape = false;
    }
    public void MainMenu(){
        SceneManager.LoadScene("Main Menu");
    }
    public void Back(){
        loadMenu.SetActive(false);
        saveMenu.SetActive(false);
        exitMenu.SetActive(true);
    }
    public void Save(){
        saveMenu.SetActive(true);
        exitMenu.SetActive(false);
    }
    /// <summary>
    /// Rebuilds the list before showing it, so save files written since the scene started also
    /// appear.
    /// </summary>
    public void Load(){
        load.DisplaySaveFiles();
        loadMenu.SetActive(true);
        exitMenu.SetActive(false);
    }
    public void Exit(){
        Application.Quit();
    }
}
