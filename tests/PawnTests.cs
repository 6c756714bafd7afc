/*
 * Checks each pawn's life in the Game scene. It checks that needs lose their decay step once per
 * whole second, and that a pawn walks around walls to the room for its lowest need, refills and
 * leaves while a private room admits one pawn at a time. It also checks that names come from a
 * pool that takes returned names back, and that each look is picked from the pawn's sprite
 * variants and colours.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 6 to 9: needs, pawn life, names and looks.</summary>
public class PawnTests
{
    [Fact]
    public void Needs_DecayOncePerWholeSecond()
    {
        Play.Load(Scenes.Game);
        var needs = Play.Pawns[0].needs;
        needs.food = 60;
        // At 0.9 seconds no whole second has passed, so food stays 60; at 1.1 seconds one step
        // has, leaving 60 minus foodDecay.
        Host.Run(0.9f);
        Assert.Equal(60f, needs.food);
        Host.Run(0.2f);
        Assert.Equal(60f - needs.foodDecay, needs.food);
    }

    [Fact]
    public void Pawn_WalksRoundWallsToTheRoomOfItsLowestNeed_RefillsAndLeaves_PrivateRoomAdmitsOne()
    {
        Play.Load(Scenes.Game);
        var bathroom = RoomManager.Instance.GetRoom(RoomType.Bathroom);
        PawnAI first = Play.Pawns[0], second = Play.Pawns[1];
        foreach (var pawn in Play.Pawns)
            pawn.needs.food = pawn.needs.fun = pawn.needs.social = pawn.needs.toilet = 100;
        first.transform.position = new Vector2(9, 3);
        first.needs.toilet = 10;
        second.transform.position = new Vector2(2, 9);
        // The first pawn's toilet need of 10 is below the second's 20, so the first should claim
        // the room.
        second.needs.toilet = 20;

        bool firstUsed = false, bothUsed = false, throughWall = false;
        // Runs at most 40 seconds of frames, stopping early once the first pawn has used the room
        // and left it.
        for (int frame = 0; frame < 40 / Host.FrameTime && !(firstUsed && first.CurrentState != PawnAI.PawnState.UsingRoom); frame++)
        {
            Host.Frame();
            firstUsed |= first.CurrentState == PawnAI.PawnState.UsingRoom;
            // Wall is layer 6 in the stub's table, so the mask is 64, and any overlap means the
            // pawn's centre stood inside a wall.
            throughWall |= Physics2D.OverlapCircle(first.transform.position, 0.05f, LayerMask.GetMask("Wall"));
            bothUsed |= first.CurrentState == PawnAI.PawnState.UsingRoom && second.CurrentState == PawnAI.PawnState.UsingRoom;
        }
        Assert.True(firstUsed);
        Assert.False(throughWall);
        // Leaving must come only after the toilet need is back to at least 95.
        Assert.True(first.needs.toilet >= 95);
        Assert.Equal(PawnAI.PawnIntent.None, first.CurrentIntent);
        Assert.False(bothUsed);
        Assert.True(bathroom.CanUseRoom(second));
    }

    [Fact]
    public void Names_AreDrawnFromThePool_ReturnedAndRefilled()
    {
        // The pool outlives scenes, so the one earlier tests drew from goes first.
        if (NameManager.Instance)
        {
            Object.Destroy(NameManager.Instance.gameObject);
            Host.Frame();
        }
        Play.Load(Scenes.Game);
        var names = Play.Pawns.Select(p => p.name).ToList();
        Assert.Equal(names.Count, names.Distinct().Count());
        // Every pawn must have been renamed from the default "Pawn".
        Assert.DoesNotContain("Pawn", names);

        NameManager.Instance.ReturnName("Zed");
        // With Zed returned to the pool, 120 draws are expected to pick it at least once.
        var drawn = Enumerable.Range(0, 120).Select(_ => NameManager.Instance.GetRandomName()).ToList();
        Assert.Contains("Zed", drawn);
    }

    [Fact]
    public void Look_IsPickedFromTheVariantsAndColours()
    {
        Play.Load(Scenes.Game);
        foreach (var pawn in Play.Pawns)
        {
            var look = pawn.GetComponent<PawnSprite>();
            var renderer = pawn.GetComponent<SpriteRenderer>();
            Assert.Contains(renderer.sprite, look.variants);
            Assert.Contains(renderer.color, look.colorOptions);
        }
    }
}
