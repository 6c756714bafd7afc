/*
 * Builds the main menu and game scenes in code and registers both with the host, plus one
 * resource. The game scene holds a walled map, four trigger rooms, the managers, seven pawns, the
 * player controller and three UI panels whose buttons call the managers' methods. Host holds back
 * Awake and OnEnable for every component added while a build runs and sends them afterwards in the
 * order the components were added.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: builds them in code from the game's own classes, with fields set
/// as a scene would set them, before Awake. Sprites are blank placeholders.
/// </summary>
public static class Scenes
{
    public const int MainMenu = 0, Game = 1;

    // The map: a 12 x 12 floor, its walls splitting it into four rooms joined by doorways.
    static readonly (float xMin, float yMin, float xMax, float yMax)[] walls =
    {
        (-1, -1, 12.5f, -0.25f), (-1, 11.75f, 12.5f, 12.5f), (-1, -1, -0.25f, 12.5f), (11.75f, -1, 12.5f, 12.5f),
        (5.5f, -0.25f, 6, 2), (5.5f, 4, 6, 7.5f), (5.5f, 9.5f, 6, 11.75f),
        (-0.25f, 5.5f, 2, 6), (4, 5.5f, 7.5f, 6), (9.5f, 5.5f, 11.75f, 6),
    };

    /// <summary>
    /// Each room's corner; BuildGame makes it a 5.25 square, so Food spans 0 to 5.25 and Fun 6.25
    /// to 11.5 in x, leaving 5.25 to 6.25 for the dividing wall at 5.5 to 6.
    /// </summary>
    static readonly (RoomType type, float x, float y)[] rooms =
    {
        (RoomType.Food, 0, 0), (RoomType.Fun, 6.25f, 0), (RoomType.Social, 0, 6.25f), (RoomType.Bathroom, 6.25f, 6.25f),
    };

    /// <summary>
    /// One start point per pawn, seven in all: two each in Food, Fun and Social, and one, (9.5, 9),
    /// in Bathroom.
    /// </summary>
    static readonly Vector2[] pawnPositions =
    {
        new Vector2(1.5f, 1.5f), new Vector2(4, 4), new Vector2(8, 2), new Vector2(10.5f, 4.5f),
        new Vector2(2, 9), new Vector2(4.5f, 10.5f), new Vector2(9.5f, 9),
    };

    static readonly Sprite[] pawnSprites = { new Sprite { name = "pawn_a" }, new Sprite { name = "pawn_b" }, new Sprite { name = "pawn_c" } };
    static readonly Color[] pawnColours = { Color.white, new Color(1, 0.8f, 0.6f), new Color(0.6f, 0.8f, 1) };

    public static void Register()
    {
        Host.RegisterScene(MainMenu, BuildMainMenu);
        Host.RegisterScene(Game, BuildGame);
        var blood = new GameObject("BloodSplatter");
        blood.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "blood" };
        // Handing it over takes it out of the scene object list, so no query finds it and no scene
        // load destroys it.
        Host.RegisterResource("BloodSplatter", blood);
    }

    static void BuildMainMenu()
    {
        MakeCamera(new Vector2(0, 0));
        var menu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
        var canvas = new GameObject("Canvas");
        MakeText(canvas, "Title", "Main Menu");
        MakeButton(canvas, "Play", menu.StartGame);
        MakeButton(canvas, "Quit", menu.QuitGame);
    }

    static void BuildGame()
    {
        // The camera starts at the centre of the walled area, halfway between the inner wall edges
        // at -0.25 and 11.75.
        var cameraController = MakeCamera(new Vector2(5.75f, 5.75f)).gameObject.AddComponent<CameraController>();
        cameraController.useBounds = true;
        cameraController.minBounds = new Vector2(3, 3);
        cameraController.maxBounds = new Vector2(8.5f, 8.5f);

        // Walls go on the Wall layer by index, while the grid's obstacleLayer takes the same layer
        // as a bit mask, which is what GetMask returns.
        foreach (var w in walls)
            MakeBox("Wall", w.xMin, w.yMin, w.xMax, w.yMax, LayerMask.NameToLayer("Wall"));
        var grid = new GameObject("GridManager").AddComponent<GridManager>();
        grid.width = 24;
        grid.height = 24;
        grid.obstacleLayer = LayerMask.GetMask("Wall");

        foreach (var r in rooms)
        {
            // Room boxes sit on Ignore Raycast, which the host's click raycast skips, so a click
            // inside a room reaches a pawn rather than the room; as triggers they still raise
            // enter and exit messages with pawn boxes.
            var box = MakeBox(r.type + " Room", r.x, r.y, r.x + 5.25f, r.y + 5.25f, LayerMask.NameToLayer("Ignore Raycast"));
            box.isTrigger = true;
            var room = box.gameObject.AddComponent<Room>();
            room.roomType = r.type;
            room.IsPrivate = r.type == RoomType.Bathroom;
        }
        // Added after the rooms, so with Awake sent in order of addition every room has had its
        // Awake before RoomManager's.
        new GameObject("RoomManager").AddComponent<RoomManager>();
        new GameObject("PawnManager").AddComponent<PawnManager>();
        new GameObject("NameManager").AddComponent<NameManager>();
        new GameObject("KillerAssigner").AddComponent<KillerAssigner>();

        foreach (var position in pawnPositions)
        {
            var pawn = new GameObject("Pawn");
            pawn.transform.position = position;
            pawn.AddComponent<SpriteRenderer>();
            // This 0.6 square around the pawn's position is what clicks and room triggers test
            // against.
            pawn.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            pawn.AddComponent<PawnNeeds>();
            pawn.AddComponent<PawnAI>();
            pawn.AddComponent<PawnInvestigationData>();
            pawn.AddComponent<PawnSelectable>();
            var look = pawn.AddComponent<PawnSprite>();
            // Set right after AddComponent, yet before PawnSprite's Awake, which waits for the
            // build to end.
            look.variants = pawnSprites;
            look.randomColor = true;
            look.colorOptions = pawnColours;
        }
        new GameObject("PlayerController").AddComponent<PlayerController>();

        var pause = new GameObject("PauseManager").AddComponent<PauseManager>();
        pause.pausePanel = new GameObject("PausePanel");
        MakeText(pause.pausePanel, "PauseText", "Paused");
        MakeButton(pause.pausePanel, "Resume", pause.Resume);
        MakeButton(pause.pausePanel, "Main Menu", pause.ReturnToMainMenu);
        MakeButton(pause.pausePanel, "Quit", pause.QuitGame);
        // Hidden last, after its children exist; while loading, SetActive sends no messages, and
        // the children count as inactive through their parent, so PressButton and look skip its
        // buttons.
        pause.pausePanel.SetActive(false);

        var gameOver = new GameObject("GameOverManager").AddComponent<GameOverManager>();
        gameOver.gameOverPanel = new GameObject("GameOverPanel");
        gameOver.gameOverText = MakeText(gameOver.gameOverPanel, "GameOverText", "");
        gameOver.winPanel = new GameObject("WinPanel");
        gameOver.winText = MakeText(gameOver.winPanel, "WinText", "");
        // Both panels get identically named buttons, so pressing one by name depends on which
        // panel is active.
        foreach (var panel in new[] { gameOver.gameOverPanel, gameOver.winPanel })
        {
            MakeButton(panel, "Restart", gameOver.RestartGame);
            MakeButton(panel, "Main Menu", gameOver.ReturnToMainMenu);
            MakeButton(panel, "Quit", gameOver.QuitGame);
        }

        var investigation = new GameObject("InvestigationUI").AddComponent<InvestigationUI>();
        var ui = investigation.investigationPanel = new GameObject("InvestigationPanel");
        investigation.reportText = MakeText(ui, "ReportText", "");
        investigation.foodText = MakeText(ui, "FoodText", "");
        investigation.funText = MakeText(ui, "FunText", "");
        investigation.socialText = MakeText(ui, "SocialText", "");
        investigation.toiletText = MakeText(ui, "ToiletText", "");
        investigation.stressText = MakeText(ui, "StressText", "");
        investigation.investigateButton = MakeButton(ui, "Investigate", null);
        investigation.accuseButton = MakeButton(ui, "Accuse", null);
        MakeButton(ui, "Close", investigation.CloseInvestigation);
    }

    static Camera MakeCamera(Vector2 position)
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(position.x, position.y, -10);
        // A half-height of 6.5 shows 13 units of height, y -0.75 to 12.25 from the game camera's
        // start.
        camera.orthographicSize = 6.5f;
        return camera;
    }

    static BoxCollider2D MakeBox(string name, float xMin, float yMin, float xMax, float yMax, int layer)
    {
        var box = new GameObject(name) { layer = layer };
        // Centre and size come from the corners: the wall (5.5, -0.25, 6, 2) gets centre (5.75,
        // 0.875) and size (0.5, 2.25).
        box.transform.position = new Vector2((xMin + xMax) / 2, (yMin + yMax) / 2);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(xMax - xMin, yMax - yMin);
        return collider;
    }

    static TextMeshProUGUI MakeText(GameObject parent, string name, string text)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        var label = child.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>A button, its click wired as a scene wires it; with no action it is left for its script.</summary>
    static Button MakeButton(GameObject parent, string name, Action onClick)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        var button = child.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}
