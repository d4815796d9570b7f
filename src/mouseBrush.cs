/*
 * Drives a painting cursor over a tilemap: each frame it follows the mouse, shows the remaining
 * paint budget on a bar and lets keys 1 to 3 pick a brush size. Input modes run as coroutines
 * whose handle is kept in currCoroutine. colorBrush and SplitNation spend colorPower to hand tiles
 * to the selected nation through TilemapManager.SetTile, and when the budget runs out they set
 * card.nextTurn and switch to inspectNation. There, clicks copy a tile's indices into the picked
 * fields for the inspector panel or select that nation, and the public button methods unite, adopt
 * a faith or rename using those indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Unity.VisualScripting;

public class mouseBrush : MonoBehaviour
{
    /// <summary>
    /// Kingdom index the brushes paint with; Update sets nationSelected from it being above 0, and
    /// painting also uses it to index kingdomColors, leaderTraits and terrainTraits.
    /// </summary>
    public int selectedNation = 0;
    public int selectedOrigin = 0;
    public int selectedLeader = 0;
    /// <summary>
    /// Origin snapshot taken by selectNation and passed on to UniteKingdoms; uniteNations resets it
    /// to 0.
    /// </summary>
    public int unitingOrigin;
    public int unitingFaith = 0;
    /// <summary>
    /// The picked fields are filled from the clicked tile by inspectNation and feed the inspector,
    /// the edit buttons and selectNation.
    /// </summary>
    public int pickedLeader = 0;
    public int pickedNation = 1;
    public int selectedFaith = 0;
    public int pickedFaith = 1;
    /// <summary>
    /// Value that maxPower falls back to whenever colorPower runs out.
    /// </summary>
    public float normalPower = 1000;
    /// <summary>
    /// Brush diameter in cells; the three brush methods set it to 1, 5 or 10.
    /// </summary>
    public float brushSize = 1;
    public bool nationSelected = false;
    /// <summary>
    /// Paint budget: colorBrush spends at least 3 per painted tile, SplitNation 1 per tile, and
    /// reaching 0 ends the turn.
    /// </summary>
    public float colorPower;
    /// <summary>
    /// Denominator of the bar fill; Update raises it to colorPower whenever the budget grows past
    /// it.
    /// </summary>
    public float maxPower;
    public drawCard card;
    public Image colorBar;
    public Vector3 mousePos;
    public Tilemap tilemap;
    public TilemapManager tileMan;
    public Camera cam;
    public Vector3 mouseWorldPos;
    public Vector3Int tilePos;
    /// <summary>
    /// Kingdom whose tiles SplitNation may reassign.
    /// </summary>
    public int splitNation;
    public Image[] inspectorColor;
    public TMP_Text inspectorName;
    public TMP_Text inspectorOrigin;
    public TMP_Text tileCountInspector;
    public TMP_Text inspectorLeader;
    public TMP_Text inspectorFaith;
    public GameObject inspectorObject;
    public int tileCount;
    public TMP_Text traitText;
    public GameObject uniteButton;
    public GameObject selectButton;
    public GameObject faithButton;
    public TMP_InputField editNameInput;
    public TMP_InputField editLeaderInput;
    public GameObject colorEditor;
    public colorPicker colPic;
    /// <summary>
    /// Each edit flag is flipped by its button method; inspectNation calls that button again while
    /// a flag is set, which saves and closes the edit.
    /// </summary>
    public bool isEditingName = false;
    public bool isEditingLeader = false;
    public bool isEditingColor = false;

    /// <summary>
    /// Handle that the paint loops stop and replace when the budget runs out.
    /// </summary>
    public Coroutine currCoroutine;

    
    // Start is called before the first frame update
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        mouseWorldPos = cam.ScreenToWorldPoint(Input.mousePosition);
        tilePos = tilemap.WorldToCell(mouseWorldPos);
        Vector3 tileWorldPos = tilemap.GetCellCenterWorld(tilePos);
        transform.position = tileWorldPos;
        // Tints the cursor with the selected nation's color, so kingdomColors needs an entry at
        // index 0 for the no-nation case.
        gameObject.GetComponent<SpriteRenderer>().color = tileMan.kingdomColors[selectedNation];
        // Example: colorPower 600 with maxPower 1000 fills the bar to 0.6.
        colorBar.fillAmount = (colorPower / maxPower);
        mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        transform.position = mousePos;
        colorBar.color = tileMan.kingdomColors[selectedNation];
        // If the budget grows to 1500, maxPower follows, so the fill stays at 1 instead of 1.5,
        // and that maximum holds until the budget is spent.
        if(colorPower > maxPower){
            maxPower = colorPower;
        }
        
        // A stroke can push the budget below 0, so it is clamped here and the bar scale returns to
        // normalPower for the next turn.
        if(colorPower <= 0){
            colorPower = 0;
            maxPower = normalPower;
        }
        if(selectedNation > 0){
            nationSelected = true;
        }
        else{
            nationSelected = false;
        }
        // GetKey fires on every frame the key is held, which just reapplies the same size.
        if(Input.GetKey(KeyCode.Alpha1)){
            smallBrush();
        }
        if(Input.GetKey(KeyCode.Alpha2)){
            mediumBrush();
        }
        if(Input.GetKey(KeyCode.Alpha3)){
            bigBrush();
        }
        
        
    }
    /// <summary>
    /// Raycasts the UI under the mouse and returns true when a hit belongs to a canvas that is not
    /// world-space, so world-space canvases in the scene do not block painting; no hits give false.
    /// </summary>
    private bool IsPointerOverScreenSpaceUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);

        foreach (RaycastResult result in raycastResults)
        {
            Canvas c = result.gameObject.GetComponentInParent<Canvas>();
            if (c != null && c.renderMode != RenderMode.WorldSpace)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Painting loop that yields once per frame and paints on each frame the left button is held,
    /// until the budget runs out.
    /// </summary>
    public IEnumerator colorBrush()
    {
        // Cost of the current tile, reset to -9 for each tile before the modifiers are added.
        float power =0;
while (true)
{
    // This screen-space check differs from the other loops, which pause on any EventSystem object
    // under the pointer.
    if (IsPointerOverScreenSpaceUI())
    {
        yield return null;
        continue;
    }
    print("DRAWING");
    

    // Paint tiles if conditions allow
    if (Input.GetMouseButton(0) && colorPower > 0 && !card.nextTurn && nationSelected )
    {
        // The view is switched to political mode first, judged by the mode label's text.
        if(tileMan.modeText.text != "Political Mode"){
            tileMan.politicalMode();
        }
        Vector3Int cursorPos = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));

        // The loops cover a square of half-width floor(brushSize/2), and the distance test keeps a
        // disc of radius brushSize/2: size 5 gives -2..2 and drops the four corners, since √8 ≈
        // 2.83 > 2.5, leaving 21 cells; size 1 gives only the cursor cell.
        for (int x = -Mathf.FloorToInt(brushSize / 2); x <= Mathf.FloorToInt(brushSize / 2); x++)
        {
            for (int y = -Mathf.FloorToInt(brushSize / 2); y <= Mathf.FloorToInt(brushSize / 2); y++)
            {
                Vector3Int tilePos = new Vector3Int(cursorPos.x + x, cursorPos.y + y, cursorPos.z);
                TileData tileData;

                // Only existing tiles with a record that the selected nation does not already own
                // are painted, so going back over its own land costs nothing.
                if (Mathf.Sqrt(x * x + y * y) <= brushSize / 2 && tilemap.HasTile(tilePos) && tileMan.tileDataDict.TryGetValue(tilePos, out tileData) && selectedNation != tileData.kingdomIndex)
                {
                    // Each group below adds at most +2, and one trait string reaches +2 in only
                    // one of the origin, faith and owner groups, so the total is at most -3.
                    // Example: an Average Flatlander painting an unowned tile with terrain 0 and
                    // its own origin and faith gets -9 + 1 + 1 + 0 + 2 = -5.
                    power = -9;
                    if(tileData.originIndex == selectedOrigin && tileData.originIndex > 0){
                        if(tileMan.leaderTraits[selectedNation] == "Uniter"){
                            power += 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Divisive"){
                            power -= 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] != "Uniter" && tileMan.leaderTraits[selectedNation] != "Divisive"){
                            power ++;
                        }
                    }
                    // A different nonzero origin costs 2 whatever the trait; origin 0 adds
                    // nothing.
                    if(tileData.originIndex != selectedOrigin && tileData.originIndex > 0){
                            power -= 2;
                            }
                    if(tileData.faithIndex == selectedFaith){
                        if(tileMan.leaderTraits[selectedNation] == "Zealous"){
                        power -= 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Tolerant"){
                            power += 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] != "Zealous" && tileMan.leaderTraits[selectedNation] != "Tolerant"){
                            power ++;
                        }
                    }
                    if(tileData.faithIndex != selectedFaith){
                        if(tileMan.leaderTraits[selectedNation] == "Zealous"){
                            power += 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Tolerant"){
                            power -= 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] != "Zealous" && tileMan.leaderTraits[selectedNation] != "Tolerant"){
                            power --;
                        }
                    }
                    // Unowned land (kingdom 0) is priced by the Expansionist and Isolationist
                    // traits, owned land by Conqueror and Peaceful below.
                    if(tileData.kingdomIndex == 0){
                        if(tileMan.leaderTraits[selectedNation] == "Expansionist"){
                            power += 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Isolationist"){
                            power -= 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Conqueror" ||
                    tileMan.leaderTraits[selectedNation] == "Peaceful" || tileMan.leaderTraits[selectedNation] == "Average"){
                            power -= 0;
                        }
                    }
                    if(tileData.kingdomIndex > 0){
                        if(tileMan.leaderTraits[selectedNation] == "Conqueror"){
                            power += 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Peaceful"){
                            power -= 2;
                        }
                        if(tileMan.leaderTraits[selectedNation] == "Expansionist" ||
                    tileMan.leaderTraits[selectedNation] == "Isolationist" || tileMan.leaderTraits[selectedNation] == "Average"){
                            power -= 0;
                        }
                        // A protected owned tile costs 8 more on top.
                        if(tileData.isProtected){
                            power -= 8;
                        }
                        
                        }
                    // Terrains 0, 1 and 2 each give +2 to one terrain trait, and 0 and 2 also give
                    // -2 to the opposite one.
                    if(tileData.terrainIndex == 0){
                        if(tileMan.terrainTraits[selectedNation] == "Flatlander"){
                            power += 2;
                        }
                        if(tileMan.terrainTraits[selectedNation] == "Hill Dweller"){
                            power -= 0;
                        }
                        if(tileMan.terrainTraits[selectedNation] == "Mountaineer"){
                            power -= 2;
                        }
                    }
                    if(tileData.terrainIndex == 1){
                        if(tileMan.terrainTraits[selectedNation] == "Flatlander"){
                            power -= 0;
                        }
                        if(tileMan.terrainTraits[selectedNation] == "Hill Dweller"){
                            power += 2;
                        }
                        if(tileMan.terrainTraits[selectedNation] == "Mountaineer"){
                            power -= 0;
                        }
                    }
                    if(tileData.terrainIndex == 2){
                        if(tileMan.terrainTraits[selectedNation] == "Flatlander"){
                            power -= 2;
                        }
                        if(tileMan.terrainTraits[selectedNation] == "Hill Dweller"){
                            power -= 0;
                        }
                        if(tileMan.terrainTraits[selectedNation] == "Mountaineer"){
                            power += 2;
                        }
                    }
                    // The budget is not checked again inside the brush, so one stroke can go below
                    // 0.
                    colorPower += power;
                    // The tile takes the selected nation, origin and faith and the picked leader.
                    tileMan.SetTile(tilePos, selectedNation, selectedOrigin, pickedLeader, selectedFaith);
                }
            }
        }
    }

    // Exit the loop and handle switching to inspectNation if colorPower is 0
    if (colorPower <= 0)
    {
        card.nextTurn = true;
        nationSelected = false;
        selectedNation = 0;
        StopCoroutine(currCoroutine);
        currCoroutine = StartCoroutine(inspectNation());
        break;
    }
    
    yield return null;
}
    }
    /// <summary>
    /// Variant of the painting loop that hands only tiles owned by splitNation to the selected
    /// nation, at a flat cost of 1 per tile with no trait modifiers; it ends the turn the same way.
    /// </summary>
    public IEnumerator SplitNation()
    {
        
        while (true)
        {
            if(EventSystem.current.IsPointerOverGameObject())
            {
                yield return null;
                continue;
            }
            print("SPLITTING");
            if (Input.GetMouseButton(0) && colorPower > 0 && !card.nextTurn && nationSelected)
            {
                if(tileMan.modeText.text != "Political Mode"){
                    tileMan.politicalMode();
                }
                
                Vector3Int cursorPos = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));

                for (int x = -Mathf.FloorToInt(brushSize / 2); x <= Mathf.FloorToInt(brushSize / 2); x++)
                {
                    for (int y = -Mathf.FloorToInt(brushSize / 2); y <= Mathf.FloorToInt(brushSize / 2); y++)
                    {
                        Vector3Int tilePos = new Vector3Int(cursorPos.x + x, cursorPos.y + y, cursorPos.z);
                        TileData tileData;

                        // Same disc as colorBrush, filtered on splitNation instead of on the
                        // selected nation.
                        if (Mathf.Sqrt(x * x + y * y) <= brushSize / 2 && tilemap.HasTile(tilePos) && tileMan.tileDataDict.TryGetValue(tilePos, out tileData) && splitNation == tileData.kingdomIndex)
                        {
                            tileMan.SetTile(tilePos, selectedNation, selectedOrigin, pickedLeader, selectedFaith);
                            colorPower -= 1;
                        }
                    }
                }
            }

            // Exit the loop and handle switching to inspectNation if colorPower is 0
            if (colorPower <= 0)
            {
                card.nextTurn = true;
                nationSelected = false;
                selectedNation = 0;
                StopCoroutine(currCoroutine);
                currCoroutine = StartCoroutine(inspectNation());
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Between-turn loop: while card.nextTurn is set, a left click inspects the owned tile under
    /// the cursor and a right click selects its nation for the next stroke.
    /// </summary>
    public IEnumerator inspectNation()
    {

        while (true)
        {
            if(EventSystem.current.IsPointerOverGameObject())
            {
                yield return null;
                continue;
            }
            print("SELECTING");
            

            // tilePos is the cell Update computed this frame, not one recomputed here.
            if (Input.GetMouseButtonDown(0) && card.nextTurn && tilemap.HasTile(tilePos))
            {
                
                if (tileMan.tileDataDict.TryGetValue(tilePos, out TileData tileData))
                {
                    // Open edits are closed through their toggle methods before the picked fields
                    // change, so each edit is saved to the nation or leader it was opened on.
                    if(isEditingLeader){
                        editLeaderButton();
                    }
                    if(isEditingName){
                        editNationNameButton();
                    }
                    if(isEditingColor){
                        editColorButton();
                    }
                    if(tileData.kingdomIndex != 0){
                        pickedNation = tileData.kingdomIndex;
                        pickedFaith = tileData.faithIndex;
                        selectedOrigin = tileData.originIndex;
                        pickedLeader = tileData.leaderIndex;
                        selectedLeader = selectedNation;
                        inspectorObject.SetActive(true);
                        // The land area is recounted on every click.
                        tileCount = tileMan.GetTileCountForKingdom(pickedNation);
                        tileCountInspector.text = "Land Area: " + tileCount.ToString();
                        Color newColor = tileData.tileColor;
                        // The swatches show the tile's color at 0.8 alpha.
                        newColor.a = 0.8f;
                        for(int i = 0; i < inspectorColor.Length; i++){
                            inspectorColor[i].color = newColor;
                        }
                        inspectorName.text = tileMan.kingdomNames[pickedNation];
                        inspectorOrigin.text = "Origin: " + tileMan.originNames[selectedOrigin];
                        inspectorLeader.text = "Leader: " + tileMan.leaderNames[pickedLeader];
                        // Both trait lists are read by kingdom index here, as in colorBrush.
                        traitText.text = "Traits: " + tileMan.leaderTraits[pickedNation] + ", " + tileMan.terrainTraits[pickedNation];
                        inspectorFaith.text = "Faith: " + tileMan.faithNames[pickedFaith];
                    }
                    else{
                        // Clicking unowned land closes the panel and discards any half-typed name.
                        inspectorObject.SetActive(false);
                        inspectorName.gameObject.SetActive(true);
                        editNameInput.gameObject.SetActive(false);
                        editNameInput.text = null;
                    }
                }
            }
            // Selecting is blocked while card.isUniting is set.
            if (Input.GetMouseButtonDown(1) && card.nextTurn && !card.isUniting && tilemap.HasTile(tilePos))
            {
                
                if (tileMan.tileDataDict.TryGetValue(tilePos, out TileData tileData))
                {
                    if(tileData.kingdomIndex != 0){
                        pickedNation = tileData.kingdomIndex;
                        selectedOrigin = tileData.originIndex;
                        pickedLeader = tileData.leaderIndex;
                        pickedFaith = tileData.faithIndex;
                        // This runs before selectNation overwrites selectedNation, so
                        // selectedLeader keeps the previously selected nation, which uniteNations
                        // later passes to UniteKingdoms.
                        selectedLeader = selectedNation;
                        
                        selectNation();
                    }
                }
            }
            yield return null;
            
        }
    }
    /// <summary>
    /// Makes the picked nation the brush target and copies the clicked tile's origin and faith into
    /// the uniting fields that uniteNations passes on.
    /// </summary>
    public void selectNation(){
        selectedNation = pickedNation;
        selectedFaith = pickedFaith;
        unitingOrigin = selectedOrigin;
        unitingFaith = pickedFaith;
        nationSelected = true;
        inspectorObject.SetActive(false);
    }
    /// <summary>
    /// Merges pickedNation and selectedNation through UniteKingdoms with the values saved by
    /// selectNation, then closes the panel, swaps the unite button back for the select button and
    /// clears the selection and card.isUniting; the arguments are read before these resets.
    /// </summary>
    public void uniteNations(){
        if(tileMan.modeText.text != "Political Mode"){
            tileMan.politicalMode();
        }
        tileMan.UniteKingdoms(pickedNation, selectedNation, unitingOrigin, selectedLeader, unitingFaith); 
        inspectorObject.SetActive(false);
        uniteButton.SetActive(false);
        selectButton.SetActive(true);
        unitingOrigin = 0;
        selectedNation = 0;
        card.isUniting = false;
        
    }
    /// <summary>
    /// Gives the selected nation the picked faith through AdoptFaith, then resets the panel,
    /// selection and uniting flag in the same way as uniteNations.
    /// </summary>
    public void adoptFaith(){
        tileMan.AdoptFaith(selectedNation, pickedFaith);
        inspectorObject.SetActive(false);
        faithButton.SetActive(false);
        selectButton.SetActive(true);
        selectedNation = 0;
        card.isUniting = false;
    }
    /// <summary>
    /// Toggle: the first call opens the input filled with the current name, and the second writes
    /// the typed text back to kingdomNames at pickedNation and restores the label.
    /// </summary>
    public void editNationNameButton()
    {
        isEditingName = !isEditingName;

        if (isEditingName)
        {
            
            editNameInput.text = tileMan.kingdomNames[pickedNation];
            inspectorName.gameObject.SetActive(false);
            editNameInput.gameObject.SetActive(true);
        }
        else
        {
            inspectorName.gameObject.SetActive(true);
            editNameInput.gameObject.SetActive(false);
            tileMan.kingdomNames[pickedNation] = editNameInput.text;
            inspectorName.text = tileMan.kingdomNames[pickedNation];
            editNameInput.text = null;
        }
    }
    /// <summary>
    /// Same toggle as the name editor, for leaderNames at pickedLeader.
    /// </summary>
    public void editLeaderButton()
    {
        isEditingLeader = !isEditingLeader;

        if (isEditingLeader)
        {
            editLeaderInput.text = tileMan.leaderNames[pickedLeader];
            inspectorLeader.gameObject.SetActive(false);
            editLeaderInput.gameObject.SetActive(true);
        }
        else
        {
            inspectorLeader.gameObject.SetActive(true);
            editLeaderInput.gameObject.SetActive(false);
            tileMan.leaderNames[pickedLeader] = editLeaderInput.text;
            inspectorLeader.text = "Leader: " + tileMan.leaderNames[pickedLeader];
            editLeaderInput.text = null;
        }
    }
    /// <summary>
    /// Toggle for the color picker; closing it stores colPic.currColor as the kingdom color, shows
    /// it at 0.8 alpha on the swatches and has UpdateTileColors repaint that kingdom's tiles, while
    /// the stored color keeps the picker's own alpha.
    /// </summary>
    public void editColorButton()
    {
        isEditingColor = !isEditingColor;

        if (isEditingColor)
        {
            colorEditor.SetActive(true);
        }
        else
        {
            colorEditor.SetActive(false);
            tileMan.kingdomColors[pickedNation] = colPic.currColor;
            Color newColor = tileMan.kingdomColors[pickedNation];
            newColor.a = 0.8f;
            for(int i = 0; i < inspectorColor.Length; i++){
                inspectorColor[i].color = newColor;
            }
            tileMan.UpdateTileColors(pickedNation, tileMan.kingdomColors[pickedNation]);
        }
    }
    /// <summary>
    /// Saves the name field directly and clears isEditingName, so the next press of
    /// editNationNameButton opens the editor instead of saving.
    /// </summary>
    public void editNationNameInput(){
        tileMan.kingdomNames[pickedNation] = editNameInput.text;
            editNameInput.text = null;
            inspectorName.text = tileMan.kingdomNames[pickedNation];
            isEditingName = false;
            inspectorName.gameObject.SetActive(true);
            editNameInput.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same direct save for the leader name, clearing isEditingLeader.
    /// </summary>
    public void editLeaderNameInput(){
        tileMan.leaderNames[pickedLeader] = editLeaderInput.text;
            editLeaderInput.text = null;
            inspectorLeader.text = "Leader: " + tileMan.leaderNames[pickedLeader];
            isEditingLeader = false;
            inspectorLeader.gameObject.SetActive(true);
            editLeaderInput.gameObject.SetActive(false);
    }
        
    

    /// <summary>
    /// Each size pairs a diameter in cells with a cursor sprite scale: 1 paints the cursor cell
    /// only, 5 a 21-cell disc, and 10 a disc of radius 5 inside an 11 by 11 square.
    /// </summary>
    public void smallBrush(){
        brushSize = 1;
        gameObject.transform.localScale = new Vector3(5,5,1);
    }
    public void mediumBrush(){
        brushSize = 5;
        gameObject.transform.localScale = new Vector3(15,15,1);
    }
    public void bigBrush(){
        brushSize = 10;
        gameObject.transform.localScale = new Vector3(25,25,1);
    }

    /// <summary>
    /// Fort loop: on each frame the left button is held while the turn is open, BuildFortress is
    /// called on the cursor cell if the selected nation owns it; it spends no power and has no UI
    /// check.
    /// </summary>
    public IEnumerator foundCity()
    {
        while(true){
        if (Input.GetMouseButton(0) && !card.nextTurn)
        {
            
            Vector3Int cursorPos = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));
            

            
                TileData tileData;

                if ( tilemap.HasTile(cursorPos) && tileMan.tileDataDict.TryGetValue(cursorPos, out tileData) && 
                selectedNation == tileData.kingdomIndex)
                {
                    tileMan.BuildFortress(cursorPos);

                }
            
        }
        yield return null;
        }
    }
    /// <summary>
    /// Emptying the budget makes the next Update reset maxPower, and a running paint loop then ends
    /// the turn on its next pass.
    /// </summary>
    public void clearBrush(){
        colorPower = 0;
    }
}
