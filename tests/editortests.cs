/*
 * Drives the level editor, the level menu, custom map playback and the extra levels by building
 * each scene's objects by hand and feeding them simulated clicks, key taps and elapsed time
 * through EngineHost. The editor helper, together with place and paint, lays out an editor whose
 * camera lets click turn world points into screen points. The loader helper builds a level reader
 * for the JSON the editor writes. The round-trip tests therefore run editor, save or export,
 * reset, then loader, in that order, with a scene reset between stages. Static editor state
 * (currentaction, tilehitbox, tileTags) outlives a scene, so each test resets it or checks that it
 * is reset.
 */
using System.IO;
using System.Linq;
using NavMeshPlus.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class editortests
{
    /// <summary>
    /// Seventeen shared tiles named tile0 to tile16, so index 16 is the last one. Assert.Same
    /// compares against these exact instances, and the clamping test expects tiles[16] for a typed
    /// id of 25.
    /// </summary>
    static readonly TileBase[] tiles = Enumerable.Range(0, 17).Select(i => (TileBase)new Tile { name = "tile" + i }).ToArray();

    /// <summary>The level editor scene: camera, event system, grid with its tilemap, spawngameobject and buttons.</summary>
    static spawngameobject editor(out buttons menu)
    {
        // currentaction is static and survives from earlier tests, so it is set here before each
        // editor is built.
        spawngameobject.currentaction = 1;
        // The maps folders, as the game-wide object makes them at start.
        Directory.CreateDirectory(globalvars.editorcustomlevelpath);
        // The MainCamera tag lets Camera.main find this camera in click. The position at z -100
        // keeps the z = 0 plane, where every click lands, in front of it.
        Camera cam = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -100);
        cam.gameObject.AddComponent<movecam>();
        new GameObject("events").AddComponent<EventSystem>();
        GameObject grid = new GameObject("grid");
        grid.AddComponent<Grid>();
        GameObject sprite = new GameObject("rawsprite");
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<BoxCollider2D>();
        // The editor clones rawsprite for each placed object. Its thirteen textures are chosen by
        // the typed id, so id 2 yields the "texture2" name that the first test checks.
        spawngameobject e = new GameObject("editor").AddComponent<spawngameobject>();
        e.rawsprite = EngineHost.Prefab(sprite);
        e.tiles = tiles;
        e.grid = grid.GetComponent<Grid>();
        e.tilemap = menuscene.add<Tilemap>("tilemap", grid);
        e.texture = Enumerable.Range(0, 13).Select(i => new Texture2D(8, 8) { name = "texture" + i }).ToArray();
        menuscene.wire(e);
        menu = menuscene.wire(new GameObject("buttons").AddComponent<buttons>());
        return e;
    }

    static void click(Vector3 world, KeyCode button = KeyCode.Mouse0)
    {
        // The world point is projected to screen pixels through Camera.main, and the mouse is
        // moved there before the button is tapped.
        EngineHost.SetMouse(Camera.main.WorldToScreenPoint(world));
        EngineHost.Tap(button);
    }

    static GameObject place(spawngameobject e, int id, Vector3 at, bool hitbox)
    {
        // With the grid toggle off, a click spawns a sprite object instead of painting a tile. The
        // hitbox toggle then decides whether that object gets a "hitbox" child.
        e.enablegrid.isOn = false;
        e.textureid.text = id.ToString();
        e.addhitbox.isOn = hitbox;
        click(at);
        // Relies on the object just placed being the last entry that FindGameObjectsWithTag
        // returns.
        return GameObject.FindGameObjectsWithTag("savable").Last();
    }

    static void paint(spawngameobject e, int id, Vector3 at, bool hitbox)
    {
        // With the grid toggle on, the same click paints tile id into the tilemap cell under the
        // point instead.
        e.enablegrid.isOn = true;
        e.tiletextureid.text = id.ToString();
        e.addhitbox.isOn = hitbox;
        click(at);
    }

    [Fact]
    public void editor_places_moves_rotates_deletes_saves_exports_and_plays()
    {
        host.reset(10);
        globalvars.createdmapname = "mymap";
        spawngameobject e = editor(out buttons menu);
        EngineHost.Frame();
        // The point (2.5, 1.5) falls in cell (2, 1). D then shifts the tile one whole cell, to (3,
        // 1).
        paint(e, 3, new Vector3(2.5f, 1.5f, 0), true);
        Assert.Same(tiles[3], e.tilemap.GetTile(new Vector3Int(2, 1, 0)));
        Assert.True(spawngameobject.tilehitbox.ContainsKey(new Vector3Int(2, 1, 0)));
        EngineHost.Tap(KeyCode.D);
        Assert.Null(e.tilemap.GetTile(new Vector3Int(2, 1, 0)));
        Assert.Same(tiles[3], e.tilemap.GetTile(new Vector3Int(3, 1, 0)));
        // Moved onto another tile, a tile takes its cell, and the hitbox there goes.
        paint(e, 4, new Vector3(4.5f, 1.5f, 0), false);
        // Tile 4 at (4, 1) moves left onto (3, 1). It replaces tile 3 there and leaves (4, 1)
        // empty.
        EngineHost.Tap(KeyCode.A);
        Assert.Same(tiles[4], e.tilemap.GetTile(new Vector3Int(3, 1, 0)));
        Assert.Null(e.tilemap.GetTile(new Vector3Int(4, 1, 0)));
        Assert.False(spawngameobject.tilehitbox.ContainsKey(new Vector3Int(3, 1, 0)));

        e.xscale.text = "2";
        e.yscale.text = "3";
        e.zrot.text = "5";
        // FF8000 with transparency 255 becomes (1, 128/255, 0, 1). The scale fields give a
        // localScale of (2, 3, 1), with z left at 1.
        e.hexcolor.text = "FF8000";
        e.transparency.text = "255";
        GameObject a = place(e, 2, new Vector3(-2, 1, 0), true);
        Assert.Equal(new Vector3(-2, 1, 0), a.transform.position);
        Assert.Equal(new Vector3(2, 3, 1), a.transform.localScale);
        Assert.Equal(5f, a.transform.eulerAngles.z, 2);
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), a.GetComponent<SpriteRenderer>().color);
        Assert.Equal("texture2", a.GetComponent<SpriteRenderer>().sprite.texture.name);
        Assert.Equal("hitbox", a.transform.GetChild(0).name);
        // Placed objects move in steps of half a unit, unlike tiles, so W takes y from 1 to 1.5. Q
        // then adds 5 degrees (5 to 10) and E takes them back off.
        EngineHost.Tap(KeyCode.W);
        Assert.Equal(new Vector3(-2, 1.5f, 0), a.transform.position);
        EngineHost.Tap(KeyCode.Q);
        Assert.Equal(10f, a.transform.eulerAngles.z, 2);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(5f, a.transform.eulerAngles.z, 2);

        menu.delaction.onClick.Invoke();
        Assert.Equal("currently selected action : delete", menu.currentaction.text);
        // In delete mode, clicking the cell (3, 1) clears tile 4. Clicking the object's moved
        // position destroys it, and Unity's overloaded equality makes the destroyed reference
        // compare equal to null.
        click(new Vector3(3.5f, 1.5f, 0));
        Assert.Null(e.tilemap.GetTile(new Vector3Int(3, 1, 0)));
        click(new Vector3(-2, 1.5f, 0));
        Assert.True(a == null);

        menu.placeaction.onClick.Invoke();
        place(e, 1, new Vector3(4, 4, 0), false);
        // A savable object with no sprite is left out of the save, and the rest stays whole.
        GameObject marker = new GameObject("marker") { tag = "savable" };
        menu.save.onClick.Invoke();
        // Tile 4 is gone and the marker has no sprite, so the single entry left is the object with
        // id 1 placed at (4, 4).
        Assert.Single(Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<loadlevel.jsonarr>>(File.ReadAllText(globalvars.editorcustomlevelpath + "mymap.json")));
        // Destroy takes effect at the end of the frame, so a frame is run before export looks for
        // savable objects again.
        Object.Destroy(marker);
        EngineHost.Frame();
        // Export rewrites the editor's file and also writes the playable copy under
        // customlevelpath. Both are read back.
        menu.export.onClick.Invoke();
        Assert.Contains("\"textureid\":1", File.ReadAllText(globalvars.editorcustomlevelpath + "mymap.json"));
        Assert.Contains("\"posx\":4.0", File.ReadAllText(globalvars.customlevelpath + "mymap.json"));

        // Right-button drag moves the camera the other way.
        Vector3 before = Camera.main.transform.position;
        // Holding the right button while the mouse moves 100 pixels right over two frames must
        // push the camera toward negative x.
        EngineHost.SetMouse(new Vector3(500, 500, 0));
        EngineHost.Press(KeyCode.Mouse1);
        EngineHost.Frame();
        EngineHost.SetMouse(new Vector3(600, 500, 0));
        EngineHost.Frame();
        EngineHost.Release(KeyCode.Mouse1);
        EngineHost.Frame();
        Assert.True(Camera.main.transform.position.x < before.x);

        // The exported copy is deleted first, so finding it again afterwards shows that quick play
        // writes it itself before switching to scene 11.
        File.Delete(globalvars.customlevelpath + "mymap.json");
        menu.qplay.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
        Assert.True(File.Exists(globalvars.customlevelpath + "mymap.json"));
        Assert.Equal("mymap", globalvars.createdmapname);

        // A fresh editor is built, and its exit button must lead to scene 1.
        host.reset(10);
        editor(out menu);
        EngineHost.Frame();
        menu.exit.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void level_menu_creates_loads_and_opens_folders()
    {
        host.reset(1);
        // The log of opened paths is removed so that only this test's entries are counted.
        File.Delete(host.openlog);
        leveleditorui ui = menuscene.wire(new GameObject("levels").AddComponent<leveleditorui>());
        EngineHost.Frame();
        // An empty map name must not leave scene 1, and neither may a load of a map that has no
        // file.
        ui.inputfieldnameeditor.text = "";
        ui.createlvlbtn.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        ui.inputfieldloadlvl.text = "nomap";
        ui.playalvl.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        ui.openmapdir.onClick.Invoke();
        ui.opentutorialbtn.onClick.Invoke();
        // Opening the folder and the guide is logged asynchronously. The loop polls for both lines
        // for up to 100 × 20 ms, and the lines are sorted by length so the check does not depend
        // on which was logged first.
        for (int i = 0; i < 100 && (!File.Exists(host.openlog) || File.ReadAllLines(host.openlog).Length < 2); i++)
        {
            System.Threading.Thread.Sleep(20);
        }
        Assert.Equal(new[] { globalvars.customlevelpath, Application.persistentDataPath + "/leveleditorguide.txt" },
            File.ReadAllLines(host.openlog).OrderBy(l => l.Length));

        // Mana is set to 5 so the test can see that creating a map resets it to 0.
        globalvars.mana = 5;
        ui.inputfieldnameeditor.text = "newmap";
        ui.createlvlbtn.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("newmap", globalvars.createdmapname);
        Assert.Equal(0, globalvars.mana);

        host.reset(1);
        Directory.CreateDirectory(globalvars.customlevelpath);
        // A file holding an empty JSON array is enough for "mymap" to count as existing and load
        // into scene 11.
        File.WriteAllText(globalvars.customlevelpath + "mymap.json", "[]");
        ui = menuscene.wire(new GameObject("levels").AddComponent<leveleditorui>());
        EngineHost.Frame();
        ui.inputfieldloadlvl.text = "mymap";
        ui.playalvl.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("mymap", globalvars.createdmapname);
    }

    /// <summary>
    /// Builds a level reader. Plain tiles and hitbox tiles go into separate tilemaps, and the enemy
    /// template is tagged "enemy". The tests pass type 0 in the play stages and 1 alongside the
    /// editor. Its textures are Sprites, whereas the editor's are bare Texture2D objects.
    /// </summary>
    static loadlevel loader(int type)
    {
        GameObject grid = new GameObject("grid");
        grid.AddComponent<Grid>();
        loadlevel l = new GameObject("loader").AddComponent<loadlevel>();
        l.type = type;
        GameObject sprite = new GameObject("rawsprite");
        sprite.AddComponent<SpriteRenderer>();
        l.rawsprite = EngineHost.Prefab(sprite);
        GameObject enemy = new GameObject("enemy") { tag = "enemy" };
        enemy.AddComponent<SpriteRenderer>();
        l.enemy = EngineHost.Prefab(enemy);
        l.tiles = tiles;
        l.grid = grid.GetComponent<Grid>();
        l.tilemap = menuscene.add<Tilemap>("tilemap", grid);
        l.tilemapwhitboxes = menuscene.add<Tilemap>("hitboxes", grid);
        l.navmesh = new GameObject("navmesh").AddComponent<NavMeshSurface>();
        l.texture = Enumerable.Range(0, 13).Select(i => Sprite.Create(new Texture2D(8, 8) { name = "texture" + i }, new Rect(0, 0, 8, 8), Vector2.zero)).ToArray();
        return l;
    }

    [Fact]
    public void custom_map_made_in_the_editor_plays_back_and_edits_again()
    {
        host.reset(10);
        globalvars.createdmapname = "roundtrip";
        spawngameobject e = editor(out buttons menu);
        EngineHost.Frame();
        e.hexcolor.text = "00FF00";
        e.zrot.text = "-10";
        // Two D taps move this object from x = -4 to -3 in half-unit steps. The colour and
        // rotation fields are then cleared so that later objects use the defaults.
        place(e, 2, new Vector3(-4, 0, 0), true);
        EngineHost.Tap(KeyCode.D);
        EngineHost.Tap(KeyCode.D);
        e.hexcolor.text = "";
        e.zrot.text = "";
        place(e, 10, new Vector3(3, 3, 0), false);
        place(e, 4, new Vector3(6, 0, 0), true);
        // Tile 3 is painted into cell (0, -3) without a hitbox, and tile 5 into (1, -3) with one.
        // On playback the second must appear only in the hitbox tilemap.
        paint(e, 3, new Vector3(0.5f, -2.5f, 0), false);
        paint(e, 5, new Vector3(1.5f, -2.5f, 0), true);
        menu.save.onClick.Invoke();
        menu.export.onClick.Invoke();
        // Each tile is exported once.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(globalvars.customlevelpath + "roundtrip.json"), "\"type\":1").Count);

        // The next scenes keep the data folder the editor wrote.
        EngineHost.Reset(11);
        // Only the map name is set again after resetvars, so everything the play scene shows must
        // come from the exported file.
        globalvars.resetvars();
        globalvars.createdmapname = "roundtrip";
        GameObject exitfade = new GameObject("fade") { tag = "exit" };
        exitfade.AddComponent<RawImage>();
        loadlevel play = loader(0);
        EngineHost.Frame();
        // Sorting by x gives the three placed objects in order: x = -3 (id 2), x = 3 (id 10,
        // spawned as an enemy) and x = 6 (id 4, the exit trigger).
        SpriteRenderer[] sprites = Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.sprite != null).OrderBy(s => s.transform.position.x).ToArray();
        Assert.Equal(3, sprites.Length);
        Assert.Equal("texture2", sprites[0].sprite.texture.name);
        Assert.Equal(-3f, sprites[0].transform.position.x);
        Assert.Equal(new Color(0, 1, 0, 1), sprites[0].color);
        // A rotation of -10 degrees reads back as 350 through eulerAngles.
        Assert.Equal(350f, sprites[0].transform.eulerAngles.z, 1);
        // A solid sprite is cut out of the walkable area.
        Assert.Equal(1, sprites[0].GetComponent<Unity.AI.Navigation.NavMeshModifier>().area);
        Assert.Equal("enemy(Clone)", sprites[1].name);
        Assert.NotNull(sprites[2].GetComponent<ontriggerreturntomenu>());
        Assert.True(sprites[2].GetComponent<BoxCollider2D>().isTrigger);
        Assert.Same(tiles[3], play.tilemap.GetTile(new Vector3Int(0, -3, 0)));
        Assert.Same(tiles[5], play.tilemapwhitboxes.GetTile(new Vector3Int(1, -3, 0)));
        Assert.Null(play.tilemap.GetTile(new Vector3Int(1, -3, 0)));
        // The loader bakes the navigation mesh once after building, and it lets the player move
        // and shoot.
        Assert.Equal(1, play.navmesh.builds);
        Assert.True(globalvars.canmove && globalvars.canshoot);

        // The exit trigger returns to the menu.
        movement m = playerscene.build();
        EngineHost.Frame();
        playerscene.enter(sprites[2], m);
        // After 0.6 seconds inside the exit trigger, the scene is back at index 1.
        EngineHost.Run(0.6f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // The editor's own file comes back for editing, and saved again it plays as before.
        EngineHost.Reset(10);
        globalvars.createdmapname = "roundtrip";
        editor(out menu);
        loadlevel edit = loader(1);
        EngineHost.Frame();
        GameObject[] savable = GameObject.FindGameObjectsWithTag("savable");
        // Of the three objects reloaded for editing, the two placed with a hitbox each carry one
        // child. The editor's static tables list both tiles and one hitbox cell.
        Assert.Equal(3, savable.Length);
        Assert.Equal(2, savable.Count(s => s.transform.childCount == 1));
        Assert.Equal(2, spawngameobject.tileTags.Count);
        Assert.Single(spawngameobject.tilehitbox);
        Assert.Same(tiles[5], edit.tilemapwhitboxes.GetTile(new Vector3Int(1, -3, 0)));
        // Quick play re-saves the reloaded map. The second playback must still give exactly one
        // exit, one enemy and the hitbox tile in its own tilemap.
        menu.qplay.onClick.Invoke();
        EngineHost.Frame();
        play = loader(0);
        EngineHost.Frame();
        Assert.Single(Object.FindObjectsOfType<ontriggerreturntomenu>());
        Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), s => s.name == "enemy(Clone)");
        Assert.Same(tiles[5], play.tilemapwhitboxes.GetTile(new Vector3Int(1, -3, 0)));
    }

    [Fact]
    public void a_new_map_starts_empty_and_a_moved_tile_keeps_a_tile_id_that_plays()
    {
        host.reset(1);
        leveleditorui levels = menuscene.wire(new GameObject("levels").AddComponent<leveleditorui>());
        EngineHost.Frame();
        levels.inputfieldnameeditor.text = "yard";
        // "yard" is created and given two tiles, then left through exit. Creating "cellar" next
        // must start from an empty map, with no tile entries carried over in the static tables.
        levels.createlvlbtn.onClick.Invoke();
        EngineHost.Frame();
        spawngameobject e = editor(out buttons menu);
        EngineHost.Frame();
        paint(e, 3, new Vector3(0.5f, 0.5f, 0), false);
        paint(e, 3, new Vector3(1.5f, 0.5f, 0), false);
        menu.exit.onClick.Invoke();
        EngineHost.Frame();
        levels = menuscene.wire(new GameObject("levels").AddComponent<leveleditorui>());
        EngineHost.Frame();
        levels.inputfieldnameeditor.text = "cellar";
        levels.createlvlbtn.onClick.Invoke();
        EngineHost.Frame();
        e = editor(out menu);
        EngineHost.Frame();
        menu.save.onClick.Invoke();
        Assert.DoesNotContain("\"type\":1", File.ReadAllText(globalvars.editorcustomlevelpath + "cellar.json"));

        // A typed id past the last tile paints the last tile, and moved it stays the last tile.
        paint(e, 25, new Vector3(2.5f, 0.5f, 0), false);
        EngineHost.Tap(KeyCode.D);
        menu.export.onClick.Invoke();
        EngineHost.Reset(11);
        loadlevel play = loader(0);
        EngineHost.Frame();
        Assert.True(globalvars.canmove);
        Assert.Same(tiles[16], play.tilemap.GetTile(new Vector3Int(3, 0, 0)));
    }

    [Fact]
    public void extra_level_exit_keeps_the_best_time()
    {
        host.reset(12);
        // With 2 stored, an exit after 4.1 seconds stores 4 (whole seconds). With 9 stored, an
        // exit after 2.1 seconds leaves 9, so the larger value is kept.
        PlayerPrefs.SetInt("time_12", 2);
        GameObject exitfade = new GameObject("fade") { tag = "exit" };
        exitfade.AddComponent<RawImage>();
        movement m = playerscene.build();
        GameObject exit = new GameObject("exit");
        exit.AddComponent<ontriggerreturntomenu>();
        EngineHost.Run(4.1f);
        playerscene.enter(exit.transform, m);
        Assert.Equal(4, PlayerPrefs.GetInt("time_12"));
        EngineHost.Run(0.6f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        host.reset(12);
        PlayerPrefs.SetInt("time_12", 9);
        new GameObject("fade") { tag = "exit" }.AddComponent<RawImage>();
        m = playerscene.build();
        exit = new GameObject("exit");
        exit.AddComponent<ontriggerreturntomenu>();
        EngineHost.Run(2.1f);
        playerscene.enter(exit.transform, m);
        Assert.Equal(9, PlayerPrefs.GetInt("time_12"));
    }

    [Fact]
    public void extra_levels_picker_shows_each_level_and_plays_it_and_items_are_given()
    {
        host.reset(1);
        // dlclvlselected is static, so it is put back at 0 before the picker starts.
        dlcui.dlclvlselected = 0;
        PlayerPrefs.SetInt("time_13", 75);
        dlcui ui = menuscene.wire(new GameObject("dlc").AddComponent<dlcui>());
        ui.screenshots = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        EngineHost.Run(0.2f);
        Assert.Equal("CHaos", ui.name.text);
        Assert.Same(ui.screenshots[0], ui.levelssimg.texture);
        ui.right.onClick.Invoke();
        Assert.Equal("GeNoCiDe", ui.name.text);
        Assert.Equal("DIfficulty - LUDACRIOUS", ui.difficulty.text);
        // The stored 75 seconds is shown as minutes and seconds, 1:15.
        Assert.Equal("BEST TIME: 1:15", ui.besttime.text);
        // The fourth level is the last: Right stops there, and it plays scene 15.
        ui.right.onClick.Invoke();
        ui.right.onClick.Invoke();
        ui.right.onClick.Invoke();
        // Three more Right presses from index 1 stop at 3. Left goes to 2 and Right back to 3
        // before play loads scene 15.
        Assert.Equal(3, dlcui.dlclvlselected);
        Assert.Equal("aFFteRmAth", ui.name.text);
        ui.left.onClick.Invoke();
        Assert.Equal(2, dlcui.dlclvlselected);
        ui.right.onClick.Invoke();
        ui.play.onClick.Invoke();
        EngineHost.Run(0.6f);
        Assert.Equal(15, SceneManager.GetActiveScene().buildIndex);

        host.reset(13);
        new GameObject("giver").AddComponent<dlcitemgiver>().type = 1;
        // The giver hands out nothing during the first 0.9 seconds. By 1.1 seconds type 1 has
        // given the shotgun, a speed bonus of 3 and 150 ammo.
        EngineHost.Run(0.9f);
        Assert.Empty(globalvars.inventory);
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { globalvars.items.Shotgun }, globalvars.inventory);
        Assert.Equal(3, globalvars.bonusspeed);
        Assert.Equal(150, globalvars.totalammo);
    }
}
