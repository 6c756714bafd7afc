/*
 * Checks the killer from start to end. It checks that one pawn in the Game scene is marked, and
 * that killing someone in range leaves a corpse and blood and sends the witness running. It checks
 * that a killer holding a private room frees it once it starts hunting, and that the round ends
 * past the kill limit or with no innocents left. The two middle tests build small scenes of their
 * own through Host.RegisterScene, then set intents and states directly before running time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 10: the killer, its murders and the end they bring.</summary>
public class KillerTests
{
    /// <summary>
    /// Build indexes for the two scenes this class registers itself, loaded with Play.Load like the
    /// shared ones.
    /// </summary>
    const int KillScene = 10, RoomScene = 11;

    [Fact]
    public void KillerAssigner_MarksExactlyOnePawn()
    {
        Play.Load(Scenes.Game);
        Assert.Single(Play.Pawns, p => p.isKiller);
    }

    [Fact]
    public void Killer_KillsInRange_WitnessesReportTheirOwnActionAndFlee_CorpseAndBloodStay()
    {
        // The killer between two innocents, each within its murder range; it kills just before
        // their first decision.
        Host.RegisterScene(KillScene, () =>
        {
            new GameObject("PawnManager").AddComponent<PawnManager>();
            // The killer sits at x = 0 with one innocent 0.3 units to each side, so both innocents
            // are in reach from the start.
            foreach (float x in new[] { -0.3f, 0, 0.3f })
            {
                var pawn = new GameObject("Pawn");
                pawn.transform.position = new Vector2(x, 0);
                pawn.AddComponent<BoxCollider2D>();
                pawn.AddComponent<PawnInvestigationData>();
                var ai = pawn.AddComponent<PawnAI>();
                ai.isKiller = x == 0;
                // Equal bounds pin every pawn's start delay to 1.9 seconds, so all three act at
                // the same moment.
                ai.minStartDelay = ai.maxStartDelay = 1.9f;
            }
        });
        Play.Load(KillScene);
        var killer = Play.Pawns.Single(p => p.isKiller);
        var innocents = Play.Pawns.Where(p => !p.isKiller).Select(p => p.gameObject).ToArray();
        // Giving the innocents the toilet intent is what lets the witness's report name the
        // toilet.
        killer.CurrentIntent = PawnAI.PawnIntent.Eat;
        foreach (var pawn in innocents)
            pawn.GetComponent<PawnAI>().CurrentIntent = PawnAI.PawnIntent.UseToilet;

        // Two seconds covers the 1.9-second delay, which gives the kill plus a tenth of a second
        // of aftermath.
        Host.Run(2);
        // The corpse is told apart by its missing PawnAI, so exactly one innocent must have lost
        // it.
        var corpse = innocents.Single(p => p.GetComponent<PawnAI>() == null);
        var witness = innocents.Single(p => p != corpse);
        // This uses Unity's Object truth test, so the corpse's GameObject must still exist even
        // though its AI and needs are gone.
        Assert.True(corpse);
        Assert.Null(corpse.GetComponent<PawnNeeds>());
        Assert.DoesNotContain(PawnManager.Instance.Pawns, p => p.gameObject == corpse);
        Assert.StartsWith("When the murder happened, I was in the toilet.", witness.GetComponent<PawnInvestigationData>().GetMurderReport());
        Assert.Contains(Object.FindObjectsByType<SpriteRenderer>(FindObjectsSortMode.None), s => s.name == "BloodSplatter(Clone)");
        Vector2 seen = witness.transform.position;
        Host.Run(1);
        // Fleeing must carry the witness more than one world unit in the following second.
        Assert.True(Vector2.Distance(seen, witness.transform.position) > 1);
    }

    [Fact]
    public void Killer_GivesUpTheRoomItUsesWhenTheHuntStarts()
    {
        // The killer in a private room, its victim far outside it.
        Host.RegisterScene(RoomScene, () =>
        {
            var box = new GameObject("Bathroom") { layer = LayerMask.NameToLayer("Ignore Raycast") };
            var collider = box.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(4, 4);
            collider.isTrigger = true;
            var room = box.AddComponent<Room>();
            room.roomType = RoomType.Bathroom;
            room.IsPrivate = true;
            new GameObject("RoomManager").AddComponent<RoomManager>();
            new GameObject("PawnManager").AddComponent<PawnManager>();
            // The 4-by-4 trigger is centred on the origin and reaches 2 units each way, so the
            // killer at x = 0 starts inside the bathroom and the victim at x = 20 starts far
            // outside.
            foreach (float x in new[] { 0f, 20f })
            {
                var pawn = new GameObject("Pawn");
                pawn.transform.position = new Vector2(x, 0);
                pawn.AddComponent<BoxCollider2D>();
                var ai = pawn.AddComponent<PawnAI>();
                ai.isKiller = x == 0;
                ai.minStartDelay = ai.maxStartDelay = 1;
            }
        });
        Play.Load(RoomScene);
        var killer = Play.Pawns.Single(p => p.isKiller);
        var victim = Play.Pawns.Single(p => !p.isKiller);
        var bathroom = RoomManager.Instance.GetRoom(RoomType.Bathroom);
        // An empty toilet need plus a moving toilet intent puts the killer on its way to the
        // bathroom before any hunt begins.
        killer.needs.toilet = 0;
        killer.CurrentIntent = PawnAI.PawnIntent.UseToilet;
        killer.CurrentState = PawnAI.PawnState.Moving;
        Host.Frame();
        // After one frame the killer holds the private bathroom, so no one else may use it.
        Assert.False(bathroom.CanUseRoom(victim));

        // One second reaches the 1-second start delay; from then the killer moves off to hunt, and
        // the bathroom must be free again.
        Host.Run(1);
        Assert.Equal(PawnAI.PawnState.Moving, killer.CurrentState);
        Assert.True(bathroom.CanUseRoom(victim));
    }

    [Fact]
    public void Game_EndsPastTheKillLimit_OrWithNoInnocentsLeft()
    {
        Play.Load(Scenes.Game);
        var gameOver = GameOverManager.Instance;
        // Reaching maxKillsBeforeGameOver kills must not end the round; only the next kill does,
        // so with a limit of 3 the fourth call shows the panel.
        for (int kill = 0; kill < gameOver.maxKillsBeforeGameOver; kill++)
            gameOver.IncrementKillCount();
        Assert.False(gameOver.gameOverPanel.activeInHierarchy);
        gameOver.IncrementKillCount();
        Assert.True(gameOver.gameOverPanel.activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);

        Play.Load(Scenes.Game);
        foreach (var pawn in Play.Pawns.Where(p => !p.isKiller))
            Object.Destroy(pawn);
        Host.Frame();
        // The end shows one frame late: the panel is still hidden after the frame in which the
        // innocents are destroyed, and showing after the frame that follows.
        Assert.False(GameOverManager.Instance.gameOverPanel.activeInHierarchy);
        Host.Frame();
        Assert.True(GameOverManager.Instance.gameOverPanel.activeInHierarchy);
        Assert.Equal("All innocents are dead. The killer wins!", GameOverManager.Instance.gameOverText.text);
        Assert.Equal(0f, Time.timeScale);
    }
}
