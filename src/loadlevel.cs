/*
 * Rebuilds a saved map in Start from a JSON list of records, in one of two modes chosen by type.
 * Mode 0 plays the map: it turns movement and shooting off, spawns sprites and enemies with
 * colliders, paints tiles on a plain or a hitbox tilemap, bakes the nav mesh once everything
 * exists, and then turns movement and shooting back on. Mode 1 reopens the map in the editor: it
 * spawns editable sprites and tiles and writes their ids, tags and hitbox flags into
 * spawngameobject's static dictionaries, which spawngameobject empties in its Awake, before any
 * Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Tilemaps;
using NavMeshPlus.Components;

public class loadlevel : MonoBehaviour
{
    /// <summary>
    /// Selects the mode in Start: 0 loads for play, 1 loads for the editor, and any other value
    /// loads nothing.
    /// </summary>
    public int type;
    /// <summary>
    /// Template cloned for each sprite record; in play mode, texture id 10 clones enemy instead.
    /// </summary>
    public GameObject rawsprite;
    public GameObject enemy;
    public bool loadlevelfromstring;
    public int dlcnum;
    /// <summary>
    /// Indexed by a tile record's textureid in both modes.
    /// </summary>
    public TileBase[] tiles; // Tiles to display
    public Tilemap tilemap; // Tilemap component
    public Tilemap tilemapwhitboxes; // Tilemap component
    public Grid grid; // Grid component
    public NavMeshSurface navmesh;
    /// <summary>
    /// Indexed by a sprite record's textureid, so each saved id must be below its length.
    /// </summary>
    public Sprite[] texture;

    // Start is called before the first frame update
    void Start()
    {
        switch (type)
        {
            case 0: // load level in game

                //disable weapons and movement
                globalvars.canmove = false;
                globalvars.canshoot = false;
                // The file path is customlevelpath, then createdmapname, then .json, joined
                // without any separator being added.
                var data = JsonConvert.DeserializeObject<List<jsonarr>>(File.ReadAllText(globalvars.customlevelpath + globalvars.createdmapname + ".json"));
                foreach (var arr in data)
                {
                    switch (arr.type)
                    {
                        case 0:
                            // create sprite gameobject 
                            GameObject lastplacedobject;
                            // Texture id 10 marks an enemy: the enemy prefab is cloned, but it
                            // still gets the saved transform, sprite and colour below.
                            if (arr.textureid == 10)
                            {
                                lastplacedobject = Instantiate(enemy);
                            }
                            else
                            {
                                lastplacedobject = Instantiate(rawsprite);
                            }
                            // Values are stored as decimal and cast to float. The rotation is
                            // stored as its quaternion parts, rotx to rotw, as the editor writes it.
                            lastplacedobject.transform.position = new Vector3((float)arr.posx, (float)arr.posy, (float)arr.posz);
                            lastplacedobject.transform.localScale = new Vector3((float)arr.scalex, (float)arr.scaley, (float)arr.scalez);
                            lastplacedobject.transform.rotation = new Quaternion((float)arr.rotx, (float)arr.roty, (float)arr.rotz, (float)arr.rotw);
                            lastplacedobject.GetComponent<SpriteRenderer>().sprite = texture[arr.textureid];
                            lastplacedobject.GetComponent<SpriteRenderer>().color = new Color((float)arr.colorr, (float)arr.colorg, (float)arr.colorb, (float)arr.colora);

                            // Colliders are added only to records saved with a hitbox, and the
                            // texture id decides the kind: id 4 gets a trigger carrying
                            // ontriggerreturntomenu, id 10 a solid box, and any other id a solid
                            // box that is also cut out of the nav mesh.
                            if (arr.hitbox == true)
                            {
                                if (arr.textureid == 4)
                                {
                                    lastplacedobject.AddComponent<BoxCollider2D>();
                                    // Set as a trigger, so it reports overlaps instead of blocking
                                    // movement.
                                    lastplacedobject.GetComponent<BoxCollider2D>().isTrigger = true;
                                    lastplacedobject.AddComponent<ontriggerreturntomenu>();
                                }
                                else if (arr.textureid == 10)
                                {
                                    lastplacedobject.AddComponent<BoxCollider2D>();
                                }
                                else
                                {
                                    // Other solid sprites override their nav mesh area to area 1,
                                    // Not Walkable, so the bake below cuts their footprint out.
                                    lastplacedobject.AddComponent<BoxCollider2D>();
                                    lastplacedobject.AddComponent<Unity.AI.Navigation.NavMeshModifier>().overrideArea = true;
                                    lastplacedobject.GetComponent<Unity.AI.Navigation.NavMeshModifier>().area = 1;
                                }
                            }
                            // Activated only after its transform, sprite, colour and collider are
                            // set.
                            lastplacedobject.SetActive(true);
                            break;
                        case 1:

                            // Tiles without a hitbox go on tilemap and those with one go on
                            // tilemapwhitboxes; both draw from the same tiles array.
                            if (arr.hitbox == false)
                            {
                                Vector3 worldPosition = new Vector3((float)arr.posx, (float)arr.posy, (float)arr.posz);
                                // Example: on a grid with unit cells at the origin, world position
                                // (2.6, -0.4, 0) falls in cell (2, -1, 0).
                                Vector3Int cellPosition = grid.WorldToCell(worldPosition);
                                tilemap.SetTile(cellPosition, tiles[arr.textureid]);
                            }
                            else
                            {
                                Vector3Int cellPosition = grid.WorldToCell(new Vector3((float)arr.posx, (float)arr.posy, (float)arr.posz));
                                tilemapwhitboxes.SetTile(cellPosition, tiles[arr.textureid]);
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Baked once, after every record is placed, so the bake sees each object and tile
                // this loop created; baking earlier would miss the later ones. Movement and
                // shooting come back only after this.
                navmesh.BuildNavMesh();

                //re-enable movement and shooting
                globalvars.canmove = true;
                globalvars.canshoot = true;
                break;

            // Editor mode reads from editorcustomlevelpath, clones only rawsprite even for id 10,
            // and registers everything in spawngameobject's records as if it had been placed
            // there.
            case 1:
                // load level in editor
                foreach (var arr in JsonConvert.DeserializeObject<List<jsonarr>>(File.ReadAllText(globalvars.editorcustomlevelpath + globalvars.createdmapname + ".json")))
                {
                    switch (arr.type)
                    {
                        case 0:
                            // create gameobject 
                            GameObject lastplacedobject = Instantiate(rawsprite);
                            lastplacedobject.transform.position = new Vector3((float)arr.posx, (float)arr.posy, (float)arr.posz);
                            lastplacedobject.transform.localScale = new Vector3((float)arr.scalex, (float)arr.scaley, (float)arr.scalez);
                            lastplacedobject.transform.rotation = new Quaternion((float)arr.rotx, (float)arr.roty, (float)arr.rotz, (float)arr.rotw);
                            Debug.Log(arr.textureid);
                            // The savable tag is what spawngameobject's delete mode checks on the
                            // object whose collider its raycast hits.
                            lastplacedobject.tag = "savable";
                            // Entered as the editor does on placing, so save and export keep the id.
                            spawngameobject.spritetextureids[lastplacedobject.transform.position] = arr.textureid;
                            lastplacedobject.SetActive(true);
                            // Here a hitbox is an active child object named hitbox holding a
                            // BoxCollider2D, rather than a collider on the sprite itself.
                            if (arr.hitbox == true)
                            {
                                GameObject hitbox = new GameObject("hitbox");
                                hitbox.SetActive(true);
                                hitbox.transform.parent = lastplacedobject.transform;
                                hitbox.gameObject.AddComponent<BoxCollider2D>();
                            }
                            lastplacedobject.GetComponent<SpriteRenderer>().sprite = texture[arr.textureid];
                            lastplacedobject.GetComponent<SpriteRenderer>().color = new Color((float)arr.colorr, (float)arr.colorg, (float)arr.colorb, (float)arr.colora);
                            break;

                        // Editor tiles update the shared records too: the texture id overwrites
                        // any earlier entry for the cell, while tag and hitbox entries are added
                        // only if the cell has none yet.
                        case 1:
                            if (arr.hitbox == false)
                            {
                                Vector3 worldPosition = new Vector3((float)arr.posx, (float)arr.posy, (float)arr.posz);
                                // Update the tile position in the tilemap
                                Vector3Int cellPosition = grid.WorldToCell(worldPosition);
                                tilemap.SetTile(cellPosition, tiles[arr.textureid]);
                                spawngameobject.tiletextureids[cellPosition] = arr.textureid;
                                if (!spawngameobject.tileTags.ContainsKey(cellPosition))
                                {
                                    // The stored tag is this component's own tag.
                                    // spawngameobject's delete mode removes a tile only when the
                                    // stored tag equals its own object's tag, so both objects need
                                    // the same tag for loaded tiles to be deletable.
                                    spawngameobject.tileTags.Add(cellPosition, this.tag);
                                }
                            }
                            else
                            {
                                Vector3 worldPosition = new Vector3((float)arr.posx, (float)arr.posy, (float)arr.posz);
                                // Update the tile position in the tilemap
                                Vector3Int cellPosition = grid.WorldToCell(worldPosition);
                                tilemapwhitboxes.SetTile(cellPosition, tiles[arr.textureid]);
                                spawngameobject.tiletextureids[cellPosition] = arr.textureid;
                                if (!spawngameobject.tileTags.ContainsKey(cellPosition))
                                {
                                    spawngameobject.tileTags.Add(cellPosition, this.tag);
                                }
                                if (!spawngameobject.tilehitbox.ContainsKey(cellPosition))
                                {
                                    // Recorded in tilehitbox too, which is how spawngameobject
                                    // knows to carry the hitbox along when the tile is moved.
                                    spawngameobject.tilehitbox.Add(cellPosition, this.tag);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// One saved record: type 0 is a sprite and type 1 is a tile, and other types are skipped.
    /// Sprites read their rotation from rotx, roty, rotz and rotw.
    /// </summary>
    public class jsonarr
    {
        /// <summary>
        /// All numbers are decimal, read from JSON by Newtonsoft.Json and cast to float where they
        /// are used.
        /// </summary>
        public decimal posx { get; set; }
        public decimal posy { get; set; }
        public decimal posz { get; set; }
        public decimal rotx { get; set; }
        public decimal roty { get; set; }
        public decimal rotz { get; set; }
        public decimal rotw { get; set; }
        public decimal scalex { get; set; }
        public decimal scaley { get; set; }
        public decimal scalez { get; set; }
        public decimal colorr { get; set; }
        public decimal colorg { get; set; }
        public decimal colorb { get; set; }
        public decimal colora { get; set; }
        /// <summary>
        /// Decides the collider in play mode, the hitbox child in the editor, and which tilemap a
        /// tile goes on.
        /// </summary>
        public bool hitbox { get; set; }
        /// <summary>
        /// Index into texture for sprites and into tiles for tiles.
        /// </summary>
        public int textureid { get; set; }
        public int type { get; set; }
    }
}
