/*
 * Plays the opening move end to end: picks a colour, names Rome, widens the brush and drags across
 * row 10, then checks the painted colour, ownership, the card prompt and the printed screen.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void OpeningPaintsANationUntilTheTurnEnds()
    {
        NewGame(power: 100);
        Do(@"slider NationHue 0.6
            point NationSV 0.8 0.9
            type NationName Rome
            key Return
            key Alpha3
            drag 0 5 10 40 10
            show");
        Color rome = Color.HSVToRGB(0.6f, 0.8f, 0.9f);
        Assert.True(Map.tilemap.GetColor(new Vector3Int(5, 10, 0)) == rome);
        Assert.Equal(1, Tile(5, 10).kingdomIndex);
        Assert.Equal("Select Nation", Text("CardText"));
        Assert.Contains("nation Rome, origin Rome", screen.ToString());
    }
}
