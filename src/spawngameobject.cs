/*
 * Runs the map editor's placement tool in Update, acting on left clicks that are not over UI
 * according to the static currentaction. Action 1 paints a tile at the clicked cell while the grid
 * toggle is on, or else spawns a sprite from rawsprite set up from the input fields; action 2
 * erases the tile and the savable object under the cursor. Placements are recorded in static
 * dictionaries shared with loadlevel. W, A, S and D then nudge the last sprite by half a unit, and
 * Q and E turn it; with no sprite selected, W, A, S and D move the last painted tile by one cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.Video;
using System.IO;
using static spawngameobject;

public class spawngameobject : MonoBehaviour
{
    /// <summary>
    /// 1 places, 2 deletes, and any other value makes clicks do nothing.
    /// </summary>
    public static int currentaction = 1;
    public GameObject rawsprite;
    public TileBase[] tiles; // Tiles to display
    public Tilemap tilemap; // Tilemap component
    public Grid grid;
    /// <summary>
    /// Countdown in seconds between repeated 5-degree turns while Q or E is held.
    /// </summary>
    private float timer = 0f;
    /// <summary>
    /// The sprite the movement and rotation keys act on; it is null after tile painting or a click
    /// over UI, which hands the keys to the tile branch.
    /// </summary>
    private GameObject lastobjectplaced;
    public InputField zpos;
    public InputField xscale;
    public InputField yscale;
    public InputField zrot;
    public InputField textureid;
    public InputField tiletextureid;
    public InputField hexcolor;
    public InputField transparency;
    public Toggle addhitbox;
    public Toggle enablegrid;
    /// <summary>
    /// Indexed by sprite texture id; sprite ids are clamped to 0..12 before use.
    /// </summary>
    public Texture2D[] texture;
    public RawImage tilepreview;
    public RawImage texturepreview;
    /// <summary>
    /// Static per-cell tile bookkeeping shared with loadlevel, cleared in Awake. tileTags
    /// holds placed tiles, tilehitbox those with a hitbox, and tiletextureids their texture id.
    /// </summary>
    public static Dictionary<Vector3Int, string> tileTags = new Dictionary<Vector3Int, string>();
    public static Dictionary<Vector3Int, string> tilehitbox = new Dictionary<Vector3Int, string>();
    public static Dictionary<Vector3Int, int> tiletextureids = new Dictionary<Vector3Int, int>();
    /// <summary>
    /// Keyed by the sprite's world position; moving the sprite moves its entry.
    /// </summary>
    public static Dictionary<Vector3, int> spritetextureids = new Dictionary<Vector3, int>();
    /// <summary>
    /// Last sprite texture id, read from the field and clamped to 0..12.
    /// </summary>
    public static int textureselected = 0;
    /// <summary>
    /// Does no range check itself; callers pass textureselected, which is already clamped.
    /// </summary>
    public Texture2D inttotexture2d(int selectedtexture)
    {
        return texture[selectedtexture];
    }
    /// <summary>
    /// Cell of the last painted or moved tile, the one the keys move.
    /// </summary>
    Vector3Int lasttiletag = new Vector3Int();
    /// <summary>
    /// Whether lasttiletag holds a tile the keys move; the origin is a cell like any other.
    /// </summary>
    bool tileselected;

    /// <summary>
    /// A new editor scene starts with empty records, before loadlevel's Start fills them from a
    /// saved map.
    /// </summary>
    void Awake()
    {
        // Static fields outlive the scene, so without this a reopened editor would keep the
        // previous map's records.
        tileTags.Clear();
        tilehitbox.Clear();
        tiletextureids.Clear();
        spritetextureids.Clear();
    }
    // Update is called once per frame
    void Update()
    {
        // A single click acts in either mode, but holding the button repeats every frame only with
        // the grid on, so dragging paints a line of tiles while sprites are placed one per click.
        if (Input.GetMouseButtonDown(0) || (Input.GetMouseButton(0) && enablegrid.isOn))
        {
            // Clicks on UI place nothing and deselect the sprite, so the keys fall back to moving
            // the last tile, if there is one.
            if (IsPointerOverUIElement()) { lastobjectplaced = null; return; }
            switch (currentaction)
            {
                case 1:
                    if (enablegrid.isOn)
                    {
                        lastobjectplaced = null;
                        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3Int cellPosition = grid.WorldToCell(mouseWorldPos);
                        // Clearing first drops the cell's old texture id, tag and hitbox record,
                        // so a repaint starts fresh and takes the current hitbox toggle.
                        ClearDataForGridPosition(cellPosition);
                        // An unparsable id becomes 0 and the result is limited to 0..16; for
                        // example, abc gives 0 and 20 gives 16.
                        Int32.TryParse(tiletextureid.text, out int textureidint);
                        Debug.Log(Math.Clamp(textureidint, 0, 16));
                        tiletextureids[cellPosition] = Math.Clamp(textureidint, 0, 16);
                        textureidint = Math.Clamp(textureidint, 0, 16);
                        // Update the tile position in the tilemap
                        tilemap.SetTile(cellPosition, tiles[Math.Clamp(textureidint, 0, 16)]);
                        if (tileTags.TryGetValue(cellPosition, out string currentTag))
                        {
                            tileTags[cellPosition] = this.tag;
                            lasttiletag = cellPosition;
                            if (addhitbox.isOn)
                            {
                                tilehitbox[cellPosition] = this.tag;
                            }
                        }
                        else
                        {
                            // The new tile becomes the one the keys move, and it counts as having
                            // a hitbox only if the toggle is on.
                            tileTags.Add(cellPosition, this.tag);
                            lasttiletag = cellPosition;
                            tileselected = true;
                            if (addhitbox.isOn)
                            {
                                tilehitbox.Add(cellPosition, this.tag);
                            }
                        }
                    }
                    else
                    {
                        // Placing a sprite ends tile moving.
                        lasttiletag = Vector3Int.zero;
                        tileselected = false;
                        // The clicked point in world space; the z position is then taken from the
                        // zpos field.
                        Vector3 cordsobjectplaced = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                        GameObject placed = Instantiate(rawsprite);

                        lastobjectplaced = placed;
                        // An unparsable z leaves zpostext at 0, so z is 0 unless the field holds a
                        // number.
                        if (Single.TryParse(zpos.text, out float zpostext))
                        {
                        }
                        Int32.TryParse(textureid.text, out int textureidint);
                        textureselected = Math.Clamp(textureidint, 0, 12);

                        if (zpos.text != null)
                        {

                            placed.transform.position = new Vector3(cordsobjectplaced.x, cordsobjectplaced.y, zpostext);
                        }
                        else
                        {
                            placed.transform.position = cordsobjectplaced;
                        }
                        // Scales that fail to parse come out as 0 and, like negative or zero
                        // values, are reset to 1 just below.
                        if (Single.TryParse(yscale.text, out float yscaletext))
                        {
                        }
                        if (Single.TryParse(xscale.text, out float xscaletext))
                        {
                        }

                        // Force default values if inputs are <= 0, empty, or null
                        if (xscaletext <= 0f)
                        {
                            xscaletext = 1f; // Default value for X scale
                        }
                        if (yscaletext <= 0f)
                        {
                            yscaletext = 1f; // Default value for Y scale
                        }

                        if (yscale.text != null)
                        {

                            // For texture id 10, the typed height is multiplied by 26.62083, so 2
                            // gives 53.24166, while the width below is set to 35.70094 whatever
                            // was typed.
                            if (textureselected == 10)
                            {
                                yscaletext = yscaletext * 26.62083f;
                            }
                        }
                        else
                        {
                            if (textureselected == 10)
                            {
                                yscaletext = 26.62083f;
                            }
                            else
                            {
                                yscaletext = 1;
                            }
                        }
                        if (xscale.text != null)
                        {

                            if (textureselected == 10)
                            {
                                xscaletext = 35.70094f;
                            }
                        }
                        else
                        {
                            if (textureselected == 10)
                            {
                                xscaletext = 35.70094f;
                            }
                            else
                            {
                                xscaletext = 1;
                            }
                        }
                        placed.transform.localScale = new Vector3(xscaletext, yscaletext, 1f); // z scale should not be edited.
                        // Rotation in degrees about z, limited to -10..10, so 45 becomes 10 and an
                        // unparsable value becomes 0.
                        Single.TryParse(zrot.text, out float zrottext);
                        zrottext = Mathf.Clamp(zrottext, -10, 10);
                        if (zrot.text != null)
                        {
                            placed.transform.eulerAngles = new Vector3(placed.transform.eulerAngles.x, placed.transform.eulerAngles.y, zrottext);
                        }

                        // Recorded at the final position, after z is set; sprites at exactly the
                        // same position share one entry, and the later id wins.
                        spritetextureids[placed.transform.position] = textureselected;
                        Debug.Log(textureselected);
                        // Delete mode destroys objects with this tag when its raycast hits their
                        // collider.
                        placed.tag = "savable";

                        placed.SetActive(true);
                        // With the hitbox toggle on, a child named hitbox is added, inactive and
                        // without a collider, and tagged savable like its parent.
                        if (addhitbox.isOn)
                        {
                            GameObject hitbox = new GameObject("hitbox");
                            hitbox.SetActive(false);
                            hitbox.transform.parent = placed.transform;
                            hitbox.tag = "savable";
                        }

                        // The whole texture becomes the sprite, with its pivot at the centre (0.5,
                        // 0.5) and Unity's default of 100 pixels per unit.
                        placed.GetComponent<SpriteRenderer>().sprite = Sprite.Create(inttotexture2d(textureselected), new Rect(0.0f, 0.0f, inttotexture2d(textureselected).width, inttotexture2d(textureselected).height), Vector2.one * 0.5f);
                        // Only a trimmed string of exactly six hex digits, such as FF8000, is
                        // converted; anything else, or an exception from the conversion, leaves
                        // the sprite white with full alpha.
                        if (!string.IsNullOrEmpty(hexcolor.text.Trim()) &&
                            hexcolor.text.Trim().Length == 6 &&
                            Regex.IsMatch(hexcolor.text.Trim(), @"^[0-9A-Fa-f]{6}$"))
                        {
                            try
                            {
                                Color color = utils.HexToRGBVector3(hexcolor.text.Trim());
                                placed.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b);
                            }
                            catch
                            {
                                // color hex not valid.
                                placed.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);

                            }
                        }
                        else
                        {
                            placed.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                        }
                        // Transparency is typed on a 0..255 scale and divided by 255, so 128 gives
                        // about 0.502 alpha; an unparsable entry gives 0, which is fully
                        // transparent.
                        if (!string.IsNullOrEmpty(transparency.text))
                        {
                            Single.TryParse(transparency.text, out float transparencytext);
                            transparencytext = transparencytext / 255;
                            placed.GetComponent<SpriteRenderer>().color = new Color(placed.GetComponent<SpriteRenderer>().color.r, placed.GetComponent<SpriteRenderer>().color.g, placed.GetComponent<SpriteRenderer>().color.b, transparencytext);
                        }
                    }
                    break;
                // Delete mode first erases a tile at the clicked cell, then destroys a savable
                // object under the cursor, so one click can remove both.
                case 2:
                    Debug.Log("1");
                    Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3Int cellPosition1 = grid.WorldToCell(worldPosition);
                    if (tileTags.TryGetValue(cellPosition1, out string tileTag))
                    {
                        // Only tiles whose stored tag equals this object's tag are erased.
                        if (tileTag == this.tag)
                        {
                            // Update the tile position in the tilemap
                            tilemap.SetTile(cellPosition1, null);
                            tileTags.Remove(cellPosition1);
                            // The hitbox entry goes with the tile, whatever the hitbox toggle shows,
                            // and a deleted tile is no longer moved by the keys.
                            tilehitbox.Remove(cellPosition1);
                            tileselected = false;
                        }
                    }
                    Vector3 worldpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // A zero direction makes this a point test, returning a collider that overlaps
                    // the clicked point.
                    RaycastHit2D hit = Physics2D.Raycast(new Vector2(worldpos.x, worldpos.y), Vector2.zero);
                    if (hit.collider != null)
                    {
                        Debug.Log("2");
                        if (hit.collider.CompareTag("savable"))
                        {
                            Debug.Log("3");
                            // The object destroyed is the one carrying the hit collider, which for
                            // a collider on a child is the child alone.
                            Destroy(hit.collider.gameObject);
                            break;
                        }
                    }
                    break;
            }

        }
        // With a sprite selected, the keys act on it; otherwise they move the selected tile.
        if (lastobjectplaced != null)
        {
            // Position before this frame's move, used to move the sprite's texture-id entry.
            Vector3 placedat = lastobjectplaced.transform.position;
            // Each key press moves half a unit, and only the first of W, S, D and A, in that
            // order, counts in one frame.
            if (Input.GetKeyDown(KeyCode.W))
            {
                lastobjectplaced.transform.position = new Vector3(lastobjectplaced.transform.position.x, lastobjectplaced.transform.position.y + 0.5f, lastobjectplaced.transform.position.z);
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                lastobjectplaced.transform.position = new Vector3(lastobjectplaced.transform.position.x, lastobjectplaced.transform.position.y - 0.5f, lastobjectplaced.transform.position.z);
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                lastobjectplaced.transform.position = new Vector3(lastobjectplaced.transform.position.x + 0.5f, lastobjectplaced.transform.position.y, lastobjectplaced.transform.position.z);
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                lastobjectplaced.transform.position = new Vector3(lastobjectplaced.transform.position.x - 0.5f, lastobjectplaced.transform.position.y, lastobjectplaced.transform.position.z);
            }
            // The texture id is keyed by position, so its entry moves with the sprite.
            if (placedat != lastobjectplaced.transform.position && spritetextureids.Remove(placedat, out int movedid))
            {
                spritetextureids[lastobjectplaced.transform.position] = movedid;
            }
            // Q turns the sprite 5 degrees at once; while Q is held, timer then counts down by
            // frame time and the sprite turns again when it reaches 0, roughly every 0.15 s. E
            // does the same in the other direction and shares the timer.
            if (Input.GetKey(KeyCode.Q) && timer <= 0f)
            {
                lastobjectplaced.transform.eulerAngles = new Vector3(lastobjectplaced.transform.eulerAngles.x, lastobjectplaced.transform.eulerAngles.y, Mathf.Clamp(lastobjectplaced.transform.eulerAngles.z + 5f, -360f, 360f));
                timer = 0.15f;
            }
            else if (Input.GetKey(KeyCode.Q) && timer > 0f)
            {

                timer -= Time.deltaTime;
            }

            // E key
            if (Input.GetKey(KeyCode.E) && timer <= 0f)
            {
                lastobjectplaced.transform.eulerAngles = new Vector3(lastobjectplaced.transform.eulerAngles.x, lastobjectplaced.transform.eulerAngles.y, Mathf.Clamp(lastobjectplaced.transform.eulerAngles.z - 5f, -360f, 360f));
                timer = 0.15f;
            }
            else if (Input.GetKey(KeyCode.E) && timer > 0f)
            {

                timer -= Time.deltaTime;
            }

            // Reset delay when either key is released
            if (Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.E))
            {
                // Releasing either key clears the delay, so the next press turns at once.
                timer = 0f;
            }
        }
        else
        {

            // Only a tile painted since the last sprite placement or tile deletion is moved.
            if (tileselected)
            {
                // The moved tile takes the id currently typed in the field, not the id it was
                // placed with, limited to 0..16 as when painting.
                Int32.TryParse(tiletextureid.text, out int movedtextureid);
                movedtextureid = Math.Clamp(movedtextureid, 0, 16);

                Vector3Int newVectorIntPosition = lasttiletag;
                // calculate position changes to apply to tiles
                if (Input.GetKeyDown(KeyCode.W))
                {
                    newVectorIntPosition = new Vector3Int(lasttiletag.x, lasttiletag.y + 1, lasttiletag.z);
                }
                else if (Input.GetKeyDown(KeyCode.S))
                {
                    newVectorIntPosition = new Vector3Int(lasttiletag.x, lasttiletag.y - 1, lasttiletag.z);
                }
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    newVectorIntPosition = new Vector3Int(lasttiletag.x + 1, lasttiletag.y, lasttiletag.z);
                }
                else if (Input.GetKeyDown(KeyCode.A))
                {
                    newVectorIntPosition = new Vector3Int(lasttiletag.x - 1, lasttiletag.y, lasttiletag.z);
                }

                // An unchanged cell means no movement key was pressed this frame.
                if (newVectorIntPosition != lasttiletag)
                {


                    // The destination cell's old tile and records are cleared first, as when
                    // painting, so the moved tile replaces it.
                    ClearDataForGridPosition(newVectorIntPosition);
                    // Example: W on a tile at (2, 3, 0) moves its records and picture to (2, 4,
                    // 0). The Add calls rely on ClearDataForGridPosition having just emptied the
                    // destination's records.
                    tiletextureids.Remove(lasttiletag);
                    tiletextureids.Add(newVectorIntPosition, movedtextureid);
                    tileTags.Remove(lasttiletag);
                    tileTags[newVectorIntPosition] = this.tag;
                    // The hitbox record moves only if the source tile had one.
                    if (tilehitbox.ContainsKey(lasttiletag))
                    {
                        tilehitbox.Remove(lasttiletag);
                        tilehitbox.Add(newVectorIntPosition, this.tag);
                    }
                    // The old cell is emptied and the tile is drawn at the new one.
                    tilemap.SetTile(lasttiletag, null);
                    tilemap.SetTile(newVectorIntPosition, tiles[Mathf.Clamp(movedtextureid, 0, 17)]);
                    // The moved tile stays selected, so further presses keep moving it.
                    lasttiletag = newVectorIntPosition;
                }
            }
        }
    }
    /// <summary>
    /// Empties one cell: its texture id, its tag, its hitbox record (looked at only when a tag was
    /// present) and the tile drawn there. Called before painting a cell and before moving a tile
    /// into it.
    /// </summary>
    private void ClearDataForGridPosition(Vector3Int cellPosition)
    {
        // Remove all dictionary entries related to the current grid position
        if (tiletextureids.ContainsKey(cellPosition))
        {
            tiletextureids.Remove(cellPosition);
        }
        if (tileTags.ContainsKey(cellPosition))
        {
            // Remove the specific tile tag entry
            tileTags.Remove(cellPosition);

            // Remove corresponding hitbox entry if it exists

            if (tilehitbox.ContainsKey(cellPosition))
            {
                tilehitbox.Remove(cellPosition);
            }
        }

        // Clear the tile from the tilemap
        tilemap.SetTile(cellPosition, null);
    }
    //if pointer is ON canvas
    public bool IsPointerOverUIElement()
    {
        // Uses the current mouse position and the current EventSystem.
        return IsPointerOverUIElement(GetEventSystemRaycastResults());
    }

    //Returns 'true' if we touched or hovering on Unity UI element.
    private bool IsPointerOverUIElement(List<RaycastResult> eventSystemRaysastResults)
    {
        for (int index = 0; index < eventSystemRaysastResults.Count; index++)
        {
            RaycastResult curRaysastResult = eventSystemRaysastResults[index];
            // Layer 5 is Unity's built-in UI layer, so only hits on UI objects count.
            if (curRaysastResult.gameObject.layer == 5)
                return true;
        }
        return false;
    }


    //Gets all event system raycast results of current mouse or touch position.
    private static List<RaycastResult> GetEventSystemRaycastResults()
    {
        // A fresh pointer event at the mouse position is cast through every raycaster of the
        // current EventSystem, collecting all hits.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> raysastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raysastResults);
        return raysastResults;
    }
}
