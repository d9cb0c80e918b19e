/*
 * Drives the title screen through a real click on Start, checking the loading text, the switch to
 * the town UI and that no errors were logged.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void StartButtonLoadsTheTown()
    {
        // After the title opens, waiting four seconds lets the menu become clickable; the assert
        // on Click then proves the Start button actually responded.
        Play.Title();
        Player.Wait(4);
        Assert.True(Play.Click("Title/Menu/Start"));
        Assert.StartsWith("Loding", Play.Text("Title/Loding"));
        // A tenth of a second is enough for the title object to be gone and the town UI to exist.
        Player.Wait(0.1f);
        Assert.Null(GameObject.Find("Title"));
        Assert.NotNull(GameObject.Find("Canvas/TownUI"));
        Assert.Equal(0, Player.errors);
    }
}
