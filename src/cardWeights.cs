/*
 * Collects card weights and a draw amount from UI sliders and, when confirmWeights is called,
 * writes them into drawCard's card list and the mouseBrush power values. Each slider callback only
 * copies its slider's value into a private field. Nothing reaches the other components until
 * confirmWeights runs, and it rebuilds the list from scratch. A separate slider toggles a fixed
 * set of baron names in drawCard's leader-name list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Name and weight pair stored in drawCard.allCards; being serializable lets Unity show lists of it
/// in the Inspector.
/// </summary>
[System.Serializable]
public class Card{
    public string cardName;
    public float weight; 
}
public class cardWeights : MonoBehaviour
{
    public drawCard card;
    public mouseBrush brush;
    public escButtons esc;
    public Slider leSlider;
    public Slider meSlider;
    public Slider seSlider;
    public Slider sSlider;
    public Slider ssSlider;
    public Slider nnSlider;
    public Slider uSlider;
    public Slider nlSlider;
    public Slider bcSlider;
    public Slider drawSlider;

    public Slider foundSlider;
    public Slider adoptSlider;
    /// <summary>
    /// Start overwrites this 7500 with 6000, so 6000 is used unless drawingSlider has run.
    /// </summary>
    private float drawAmount = 7500f;
    /// <summary>
    /// Default weights, kept until the matching slider callback runs.
    /// </summary>
    private float lExpandW = 6;
    private float mExpandW = 6;
    private float sExpandW = 6;
    private float splitW = 3;
    private float sSplitW = 3;
    private float unionW = 2;
    private float newNationW = 2;
    private float newLeaderW = 2;
    private float buildFortW = 1;

    private float foundW = 1;
    private float adoptW = 4;
    public Scrollbar scroll;
    public Slider baronSlider;
    private List<string> baronNames = new List<string>{"Ashfern","Bellwick","Corvane","Dunmore","Elkridge","Fallowmere","Greyholt","Hollins","Ivrane","Juniper Vale","Kestrelby","Lornwell","Marrowfield","Nettleby","Oakhurst","Pellamore","Quarrington","Redvane"};
    public bool addBarons = false;
    void Start()
    {
        scroll.value = 1;
        drawAmount = 6000;
    }


    void Update()
    {

    }

    public void baronNameSlider(){
        // Only the exact values 0 and 1 change addBarons; any other slider value leaves it as it
        // was.
        if(baronSlider.value == 0){
            addBarons = false;
        }
        if(baronSlider.value == 1){
            addBarons = true;
        }
    }
    public void largeExpandSlider(){
        lExpandW = leSlider.value;
    }

    public void mediumExpandSlider(){
        mExpandW = meSlider.value;
    }
    public void smallExpandSlider(){
        sExpandW = seSlider.value;
    }
    public void splitSlider(){
        splitW = sSlider.value;
    }
    public void smallSplitSlider(){
        sSplitW = ssSlider.value;
    }
    public void newNationSlider(){
        newNationW = nnSlider.value;
    }
    public void newLeaderSlider(){
        newLeaderW = nlSlider.value;
    }
    public void unionSlider(){
        unionW = uSlider.value;
    }
    public void drawingSlider(){
        drawAmount = drawSlider.value;
    }
    public void buildCastleSlider(){
        buildFortW = bcSlider.value;
    }
    public void FoundSlider(){
        foundW = foundSlider.value;
    }
    public void AdoptSlider(){
        adoptW = adoptSlider.value;
    }
    public void confirmWeights(){
        // Clearing first makes each confirm replace the eleven cards instead of appending another
        // copy of them.
        card.allCards.Clear();
        card.allCards.Add(new Card{ cardName = "Large Expand", weight = lExpandW });
        card.allCards.Add(new Card{ cardName = "Medium Expand", weight = mExpandW });
        card.allCards.Add(new Card{ cardName = "Small Expand", weight = sExpandW });
        card.allCards.Add(new Card{ cardName = "Split", weight = splitW }); 
        card.allCards.Add(new Card{ cardName = "Small Split", weight = sSplitW });
        card.allCards.Add(new Card{ cardName = "Union", weight = unionW });
        card.allCards.Add(new Card{ cardName = "New Nation", weight = newNationW });
        card.allCards.Add(new Card{ cardName = "New Leader", weight = newLeaderW });
        card.allCards.Add(new Card{ cardName = "Build Castle", weight = buildFortW });
        card.allCards.Add(new Card{ cardName = "Found Religion", weight = foundW });
        card.allCards.Add(new Card{ cardName = "Adopt Religion", weight = adoptW });
        // Both powers get the same amount, for example 6000 if the draw slider was never moved.
        brush.maxPower = drawAmount;
        brush.normalPower = drawAmount;
        if(addBarons == true){
            foreach(string baron in baronNames){
            // The Contains check keeps each name once when confirm is pressed again with barons
            // on.
            if(!card.leaderName.Contains(baron)) card.leaderName.Add(baron);
            }
        }
        if(addBarons == false){
            foreach(string baron in baronNames){
            // Remove deletes only the first match of each name and does nothing when the name is
            // absent.
            card.leaderName.Remove(baron);
            }
        }
        esc.hitEscape = false;
    }
}
