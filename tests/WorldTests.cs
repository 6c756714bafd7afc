/*
 * Checks the world of the Game scene. It checks that the camera pans toward the screen edge under
 * the mouse and stops at its bounds, and that the grid marks wall cells unwalkable while its
 * WorldToCell floors coordinates. It checks that A* finds a route of single steps through a
 * doorway and gives null when the goal is walled off, and that a room tracks who is inside and
 * frees its private use when that pawn leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3, 4, 5 and 14: the camera, the grid, A* and the rooms.</summary>
public class WorldTests
{
    [Fact]
    public void Camera_PansTowardTheEdgeUnderTheMouse_InsideItsBounds()
    {
        Play.Load(Scenes.Game);
        var camera = Camera.main;
        float start = camera.transform.position.x;
        // The mouse at the left edge and half the height, 300 pixels up, should pan left only.
        Host.MoveMouse(0, Screen.height / 2f);
        Host.Run(0.5f);
        Assert.True(camera.transform.position.x < start);
        // Five more seconds is enough to hit the limit, where x must equal minBounds.x exactly
        // while y never changes.
        Host.Run(5);
        Assert.Equal(camera.GetComponent<CameraController>().minBounds.x, camera.transform.position.x);
        Assert.Equal(start, camera.transform.position.y);
    }

    [Fact]
    public void Grid_WallsMakeTheirCellsUnwalkable_WorldToCellFloors()
    {
        Play.Load(Scenes.Game);
        var grid = GridManager.Instance;
        Assert.False(grid.IsWalkable(11, 2));
        Assert.True(grid.IsWalkable(11, 6));
        Assert.True(grid.IsWalkable(2, 2));
        // Cells outside the grid, such as a negative column, count as unwalkable.
        Assert.False(grid.IsWalkable(-1, 2));
        grid.WorldToCell(new Vector2(1.3f, -0.2f), out int x, out int y);
        // Flooring, not truncation: the y of -0.2 gives cell -1 rather than 0.
        Assert.Equal((2, -1), (x, y));
    }

    [Fact]
    public void AStar_RoutesThroughTheDoorway_NullWhenWalledOff()
    {
        Play.Load(Scenes.Game);
        var grid = GridManager.Instance;
        var path = AStarPathfinder.FindPath(new Vector2(1, 1), new Vector2(10, 1));
        Assert.Equal(grid.CellToWorld(2, 2), path.First());
        Assert.Equal(grid.CellToWorld(20, 2), path.Last());
        // A route of 25 points, from the centre of cell (2,2) to that of cell (20,2), implies a
        // detour through the doorway, as a straight row would need only 19 points.
        Assert.Equal(25, path.Count);
        for (int i = 0; i < path.Count; i++)
        {
            grid.WorldToCell(path[i], out int x, out int y);
            Assert.True(grid.IsWalkable(x, y));
            // Each step must be exactly one cellSize long, to three decimals, which rules out
            // diagonal steps of cellSize times the square root of 2.
            if (i > 0) Assert.Equal(grid.cellSize, Vector2.Distance(path[i - 1], path[i]), 3);
        }
        // A goal that no walkable route can reach yields null rather than an empty list.
        Assert.Null(AStarPathfinder.FindPath(new Vector2(1, 1), new Vector2(5.75f, 1)));
    }

    [Fact]
    public void Room_TracksWhoIsInside_AndFreesItsPrivateUseOnExit()
    {
        Play.Load(Scenes.Game);
        var bathroom = RoomManager.Instance.GetRoom(RoomType.Bathroom);
        PawnAI user = Play.Pawns[0], other = Play.Pawns[1];
        // The point (8, 8) lies inside the bathroom and (3, 3) outside it; a frame is needed for
        // the room to see each move.
        user.transform.position = new Vector2(8, 8);
        Host.Frame();
        Assert.Contains(user, bathroom.Occupants);
        // Setting a user reserves the private room for that pawn alone until it leaves.
        bathroom.SetCurrentUser(user);
        Assert.False(bathroom.CanUseRoom(other));
        Assert.True(bathroom.CanUseRoom(user));

        user.transform.position = new Vector2(3, 3);
        Host.Frame();
        Assert.DoesNotContain(user, bathroom.Occupants);
        Assert.True(bathroom.CanUseRoom(other));
    }
}
