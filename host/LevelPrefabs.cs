// The start: the level prefabs, built from small text maps. Each level has a blue and a red map,
// each its own GridBoard with its GridObjectRegistry.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns a table of text maps into level prefab objects. Build makes one root per table entry; each
/// root gets a blue and a red map, a goal controller and a dual-character controller holding both
/// characters, a control mapping from the table, and a one-character component when the entry asks
/// for it. BuildMap scans a text grid, creates a child with the matching component for each symbol,
/// then links button to door and portal to target once the whole map is scanned. Rows hands the
/// same text back so the printing code can size its grid.
/// </summary>
public static class LevelPrefabs
{
    /// <summary>
    /// Walls go on this layer, the board's wall mask is built from it (1 &lt;&lt; 6 = 64), and
    /// GameScene prints '#' for colliders on it.
    /// </summary>
    public const int WallLayer = 6;

    /// <summary>
    /// Maps are written top row first: # wall, E exit, B or R the character, @ the character on its
    /// exit, o box, _ pressure button, D its door, P portal exit, T its target, X instant death trap,
    /// ^ timed spike trap, * control-shift potion. The mapping says which way blue moves when red
    /// moves up, right, down and left.
    /// </summary>
    private static readonly (string[] blue, string[] red, MoveDirection[] blueWhenRed, int mapsSize, bool onlyRed)[] _levels =
    {
        (new[] { "....E", "#....", "B..#." }, new[] { "....E", "#....", "Ro.#." }, Mapping("URDL"), 0, false),
        (new[] { "E...T", ".###.", "...PB" }, new[] { "....E", "D#.#.", "R_o.." }, Mapping("ULDR"), 0, false),
        (new[] { "....E", "*....", "B...." }, new[] { "....E", "^....", "RX..." }, Mapping("RDLU"), 0, false),
        (new[] { "....E", ".....", "BoP.T" }, new[] { "....E", "D....", "Ro_.." }, Mapping("URDL"), 0, false),
        (new[] { "@" }, new[] { "..E", "R.." }, Mapping("URDL"), 1, true)
    };

    /// <summary>
    /// Any name other than BlueMap returns the red rows; rows come back top row first, as written.
    /// </summary>
    public static string[] Rows(int level, string map) => map == "BlueMap" ? _levels[level].blue : _levels[level].red;

    public static List<GameObject> Build(HostAssets assets)
    {
        // Levels are named by their 1-based position, so table entry 0 becomes "Level 1".
        return _levels.Select((level, index) => BuildLevel(assets, index, level)).ToList();
    }

    private static MoveDirection[] Mapping(string letters)
    {
        // Each letter becomes its index in "URDL" cast to MoveDirection, with 0 to 3 read as up,
        // right, down, left; "ULDR" gives [Up, Left, Down, Right], so when red moves right, blue
        // moves left.
        return letters.Select(letter => (MoveDirection)"URDL".IndexOf(letter)).ToArray();
    }

    private static GameObject BuildLevel(HostAssets assets, int index, (string[] blue, string[] red, MoveDirection[] blueWhenRed, int mapsSize, bool onlyRed) level)
    {
        GameObject root = new GameObject("Level " + (index + 1));
        Transform blueMap = BuildMap(assets, root.transform, "BlueMap", level.blue, Vector3.zero, out GridCharacterMover blue);
        // The red map sits 6 units along x from the blue one, so maps up to five cells wide do not
        // overlap.
        Transform redMap = BuildMap(assets, root.transform, "RedMap", level.red, new Vector3(6f, 0f, 0f), out GridCharacterMover red);

        SceneBuilder.Add<LevelGoalController>(root, ("_blueCharacter", blue), ("_redCharacter", red), ("MapsSize", level.mapsSize));
        // The four entries go out in the same up, right, down, left order Mapping produced.
        SceneBuilder.Add<LevelControlMapping>(root,
            ("_blueWhenRedUp", level.blueWhenRed[0]),
            ("_blueWhenRedRight", level.blueWhenRed[1]),
            ("_blueWhenRedDown", level.blueWhenRed[2]),
            ("_blueWhenRedLeft", level.blueWhenRed[3]));
        SceneBuilder.Add<DualCharacterController>(root, ("_blueCharacter", blue), ("_redCharacter", red));

        // Only the last table entry sets onlyRed; its blue map is a single '@' cell.
        if (level.onlyRed)
            SceneBuilder.Add<OneCharacterGame>(root, ("_onlyRedCharacter", true), ("_blueMap", blueMap), ("_redMap", redMap), ("_posForRed", Vector3.zero));

        return root;
    }

    private static Transform BuildMap(HostAssets assets, Transform level, string name, string[] rows, Vector3 position, out GridCharacterMover character)
    {
        Transform map = SceneBuilder.Child(level, name, position).transform;
        // Width comes from the first row, so every row of a map must be as long as it; a shorter
        // row fails once x passes its end.
        GridBoard board = SceneBuilder.Add<GridBoard>(map.gameObject,
            ("_width", rows[0].Length), ("_height", rows.Length), ("_origin", map), ("_wallLayer", (LayerMask)(1 << WallLayer)));
        // One registry per map; every box, button, door blocker, portal, target and trap on this
        // map is given it.
        GridObjectRegistry registry = SceneBuilder.Add<GridObjectRegistry>(map.gameObject, ("_board", board));
        // The fail flash is red and does not stay coloured; the goal flash is black and does.
        MapColoredFlash failFlash = Flash(map, "FailFlash", new Color(1f, 0f, 0f, 1f), false);
        MapColoredFlash goalFlash = Flash(map, "GoalFlash", new Color(0f, 0f, 0f, 1f), true);

        // Only one of each is kept: a later symbol of the same kind replaces the earlier one.
        character = null;
        DoorController door = null;
        PressureButton button = null;
        GridPortalExit portal = null;
        GridPortalTarget target = null;

        for (int y = 0; y < rows.Length; y++)
        {
            for (int x = 0; x < rows[0].Length; x++)
            {
                // y counts up from the bottom row: with three rows, y = 0 reads rows[2], the last
                // line written; the cell's x and y become the local x and z.
                char symbol = rows[rows.Length - 1 - y][x];
                Vector3 cell = new Vector3(x, 0f, y);

                // Walls are raised half a unit on y and are the only objects put on WallLayer.
                if (symbol == '#')
                    SceneBuilder.Child(map, "Wall", cell + new Vector3(0f, 0.5f, 0f), typeof(BoxCollider)).layer = WallLayer;

                // '@' makes both an exit and the character on one cell; the board's _exit ends up
                // as the last exit made.
                if (symbol == 'E' || symbol == '@')
                {
                    GameObject exit = SceneBuilder.Child(map, "Exit", cell, typeof(Animator));
                    SceneBuilder.Add<ArrayAtExit>(exit, ("_anim", exit.GetComponent<Animator>()), ("_needAnim", true));
                    SceneBuilder.Set(board, ("_exit", exit.transform));
                }

                if (symbol == 'B' || symbol == 'R' || symbol == '@')
                    character = Character(assets, map, name, new Vector2Int(x, y), failFlash, goalFlash);

                if (symbol == 'o')
                    SceneBuilder.Add<PushableBox>(SceneBuilder.Child(map, "Box", cell), ("_registry", registry));

                if (symbol == '_')
                {
                    GameObject pressure = SceneBuilder.Child(map, "Button", cell);
                    button = SceneBuilder.Add<PressureButton>(pressure, ("_registry", registry),
                        ("_releasedVisual", SceneBuilder.Child(pressure.transform, "Released", Vector3.zero)),
                        ("_pressedVisual", SceneBuilder.Child(pressure.transform, "Pressed", Vector3.zero)),
                        ("_pressClip", assets.ButtonPress), ("_releaseClip", assets.ButtonRelease));
                }

                if (symbol == 'D')
                {
                    GameObject doorway = SceneBuilder.Child(map, "Door", cell);
                    // The door's blocker is a GridBlocker on the same object, registered with this
                    // map's registry.
                    door = SceneBuilder.Add<DoorController>(doorway,
                        ("_openedVisual", SceneBuilder.Child(doorway.transform, "Open", Vector3.zero)),
                        ("_closedVisual", SceneBuilder.Child(doorway.transform, "Shut", Vector3.zero)),
                        ("_blocker", SceneBuilder.Add<GridBlocker>(doorway, ("_registry", registry))),
                        ("_openClip", assets.DoorOpen), ("_closeClip", assets.DoorClose));
                }

                if (symbol == 'P')
                    portal = SceneBuilder.Add<GridPortalExit>(SceneBuilder.Child(map, "Portal", cell), ("_registry", registry), ("_useClip", assets.Portal));

                if (symbol == 'T')
                    target = SceneBuilder.Add<GridPortalTarget>(SceneBuilder.Child(map, "PortalTarget", cell), ("_registry", registry));

                if (symbol == 'X')
                    SceneBuilder.Add<InstantDeathTrap>(SceneBuilder.Child(map, "Trap", cell), ("_registry", registry));

                if (symbol == '^')
                {
                    GameObject trap = SceneBuilder.Child(map, "SpikeTrap", cell);
                    SceneBuilder.Add<TimedSpikeTrap>(trap, ("_registry", registry), ("_spikesVisual", SceneBuilder.Child(trap.transform, "Spikes", Vector3.zero)));
                }

                if (symbol == '*')
                {
                    // The potion's collider is a trigger, 0.8 units on each side.
                    GameObject potion = SceneBuilder.Child(map, "Potion", cell, typeof(BoxCollider));
                    potion.GetComponent<BoxCollider>().isTrigger = true;
                    potion.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
                    SceneBuilder.Add<ControlShiftPotion>(potion, ("_consumeClip", assets.Potion));
                }
            }
        }

        // Linking waits for the whole scan because the door may come later: in level 2's red map
        // the button is on the bottom row, scanned first, and the door a row above. With no door,
        // _door is set to null.
        if (button != null)
            SceneBuilder.Set(button, ("_door", door));

        // The portal gets its target the same way; with no 'T' its _destination is null.
        if (portal != null)
            SceneBuilder.Set(portal, ("_destination", target));

        return map;
    }

    private static GridCharacterMover Character(HostAssets assets, Transform map, string mapName, Vector2Int cell, MapColoredFlash failFlash, MapColoredFlash goalFlash)
    {
        GridBoard board = map.GetComponent<GridBoard>();
        // The object is named Blue or Red; that name is also passed as _type, and its first letter
        // is what GameScene prints.
        GameObject body = SceneBuilder.Child(map, mapName == "BlueMap" ? "Blue" : "Red", new Vector3(cell.x, 0f, cell.y), typeof(BoxCollider));
        body.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        GameObject visual = SceneBuilder.Child(body.transform, "Body", Vector3.zero);
        GameObject fragments = SceneBuilder.Child(body.transform, "Fragments", Vector3.zero);

        // The four fragments sit 0.2 out at each corner and 0.2 up; they become _deathVisual while
        // Body is _normalVisual, and GameScene prints 'x' when Body is inactive.
        foreach (Vector3 corner in new[] { new Vector3(-0.2f, 0.2f, -0.2f), new Vector3(0.2f, 0.2f, -0.2f), new Vector3(-0.2f, 0.2f, 0.2f), new Vector3(0.2f, 0.2f, 0.2f) })
            SceneBuilder.Child(fragments.transform, "Fragment", corner);

        SceneBuilder.Add<CharacterDeathVisual>(body, ("_deathClip", assets.Death), ("_failFlash", failFlash), ("_normalVisual", visual), ("_deathVisual", fragments));

        // The start cell is the text cell the character was read from, and it shares the map's
        // board and registry.
        return SceneBuilder.Add<GridCharacterMover>(body,
            ("_footstepClips", assets.Footsteps), ("_board", board), ("_objects", map.GetComponent<GridObjectRegistry>()),
            ("_reachGoalDarken", goalFlash), ("_startCell", cell), ("_type", body.name), ("_visualRoot", visual.transform));
    }

    /// <summary>
    /// The flash hides its renderer's object, so the renderer sits on a child.
    /// </summary>
    private static MapColoredFlash Flash(Transform map, string name, Color color, bool stayColored)
    {
        GameObject flash = SceneBuilder.Child(map, name, Vector3.zero);
        // GameScene reads this Renderer child's active state to print [fail flash] or [dark].
        Renderer renderer = SceneBuilder.Child(flash.transform, "Renderer", Vector3.zero, typeof(Renderer)).GetComponent<Renderer>();

        return SceneBuilder.Add<MapColoredFlash>(flash, ("_renderer", renderer), ("_color", color), ("_stayColored", stayColored));
    }
}
