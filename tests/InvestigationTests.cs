using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 11 and 12: questioning through the panel, and the keyboard route.</summary>
public class InvestigationTests
{
    [Fact]
    public void Click_OpensThePanel_InvestigateShowsTheStatus_CloseHides_AccuseOnTheKillerWins()
    {
        Play.Load(Scenes.Game);
        var ui = InvestigationUI.Instance;
        var innocent = Play.Pawns.First(p => !p.isKiller);
        Play.ClickOn(innocent);
        Assert.True(ui.investigationPanel.activeInHierarchy);
        Assert.Equal($"<b>{innocent.name}</b>\n\nI have no information about the murder.", ui.reportText.text);
        // The :0 format rounds the need to a whole number, so a toilet need of 37.6 reads "Toilet:
        // 38".
        Assert.Equal($"Toilet: {innocent.needs.toilet:0}", ui.toiletText.text);
        Assert.Equal("Status: Unknown", ui.stressText.text);
        Play.Press("Investigate");
        Assert.Equal("Status: Relaxed", ui.stressText.text);
        // Each pawn can be investigated once, so the button goes dead after the first use.
        Assert.False(ui.investigateButton.interactable);
        Play.Press("Close");
        Assert.False(ui.investigationPanel.activeInHierarchy);

        var killer = Play.Pawns.Single(p => p.isKiller);
        Play.ClickOn(killer);
        Play.Press("Investigate");
        Assert.Equal("Status: Stressed", ui.stressText.text);
        Play.Press("Accuse");
        Assert.True(GameOverManager.Instance.winPanel.activeInHierarchy);
        Assert.Equal($"Correct! {killer.name} was the killer!", GameOverManager.Instance.winText.text);
    }

    [Fact]
    public void ClickSelects_I_Investigates_A_AccusesAnInnocentAndLoses()
    {
        Play.Load(Scenes.Game);
        var innocent = Play.Pawns.First(p => !p.isKiller);
        Play.ClickOn(innocent);
        Assert.Same(innocent.GetComponent<PawnSelectable>(), PlayerController.Instance.selectedPawn);
        // Input reports a key only in the frame Host runs next, so each press is followed by
        // exactly one frame.
        Host.Press(KeyCode.I);
        Host.Frame();
        Assert.True(innocent.hasBeenInvestigated);
        Host.Press(KeyCode.A);
        Host.Frame();
        Assert.True(GameOverManager.Instance.gameOverPanel.activeInHierarchy);
        // Accusing an innocent must open the game over panel and leave the win panel hidden.
        Assert.False(GameOverManager.Instance.winPanel.activeInHierarchy);
    }
}
