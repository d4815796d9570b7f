/*
 * Lists the JSON save files in the persistent data folder as buttons and loads or deletes them.
 * DisplaySaveFiles clears the panel, gets the file names without extension from GetSaveFiles and
 * creates one button per name. Clicking a button loads that save into the static
 * GameManager.loadedGameData and then opens the scene named in its map field. The X button stores
 * that file's path and shows a confirmation. DeleteSave then removes the file and rebuilds the
 * list, while Cancel drops the stored path.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Unity.VisualScripting;

public class loadData : MonoBehaviour
{
    public Transform loadPanel;
    public GameObject loadButton;

    /// <summary>
    /// Set in Awake before the first listing; every save path is this folder plus the name plus
    /// fileExtension.
    /// </summary>
    private string saveDirectory;
    private string fileExtension = ".json";
    /// <summary>
    /// Path chosen with an X button, kept until DeleteSave or Cancel uses it.
    /// </summary>
    private string filePath;

    public GameObject areYouSure;

    private void Awake()
    {
        saveDirectory = Application.persistentDataPath;
        DisplaySaveFiles();
    }

    public void DisplaySaveFiles()
    {
        ClearSaveFileList();

        List<string> saveFiles = GetSaveFiles();

        foreach (string fileName in saveFiles)
        {
            GameObject saveFileButton = Instantiate(loadButton, loadPanel);
            
            // Update button text with the file name (without extension)
            Text buttonText = saveFileButton.GetComponentInChildren<Text>();
            buttonText.text = fileName; // Display name without .json

            // Add a listener to handle clicks on this file
            saveFileButton.GetComponent<Button>().onClick.AddListener(() => LoadSelectedFile(fileName));
            saveFileButton.transform.Find("X").gameObject.GetComponent<Button>().onClick.AddListener(()=>pressX(fileName));
        }
    }
    private void ClearSaveFileList()
    {
        foreach (Transform child in loadPanel)
        {
            // Destroy takes effect at the end of the frame, so the old buttons remain children of
            // loadPanel until then.
            Destroy(child.gameObject);
        }
    }


    public List<string> GetSaveFiles()
    {
        List<string> saveFiles = new List<string>();

        if (Directory.Exists(saveDirectory))
        {
            string[] files = Directory.GetFiles(saveDirectory, "*" + fileExtension);
            foreach (string filePath in files)
            {
                saveFiles.Add(Path.GetFileNameWithoutExtension(filePath));
            }
        }

        return saveFiles;
    }
    private void LoadSelectedFile(string fileName)
    {
        GameSaveData data = LoadGame(fileName);
        if (data != null)
        {
            // Handle applying loaded data here
            GameManager.loadedGameData = data;
            // The static field is set before the scene changes so the data outlives this scene.
            SceneManager.LoadScene(data.map);
        }
    }
    public GameSaveData LoadGame(string fileName)
    {
        string filePath = Path.Combine(saveDirectory, fileName + fileExtension);

        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            GameSaveData data = JsonUtility.FromJson<GameSaveData>(json);
            Debug.Log("Game loaded successfully: " + fileName);
            return data;
        }
        else
        {
            Debug.LogWarning("Save file not found: " + fileName);
            return null;
        }
    }
    public void pressX(string fileName){
        filePath = Path.Combine(saveDirectory, fileName + fileExtension);
        areYouSure.SetActive(true);
    }
    public void DeleteSave(){
        File.Delete(filePath);
        areYouSure.SetActive(false);
        DisplaySaveFiles();
    }
    public void Cancel(){
        filePath = null;
        areYouSure.SetActive(false);
    }
    
}
