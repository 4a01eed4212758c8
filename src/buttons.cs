/*
 * Handles the map editor's buttons: choosing place or delete, leaving the editor, and writing the
 * current map to JSON. saveclicked and exportclicked build the same kind of flat array. It holds
 * one record per GameObject tagged savable (type 0) and one per tile key in
 * spawngameobject.tileTags (type 1). Texture ids and tile hitboxes come from dictionaries on
 * spawngameobject. Save writes under globalvars.editorcustomlevelpath and export under
 * globalvars.customlevelpath, both named after globalvars.createdmapname. Quick play chains a
 * save, an export and a scene load.
 */
using Newtonsoft.Json;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class buttons : MonoBehaviour
{
    public Button save;
    public Button delaction;
    public Button placeaction;
    public Button exit;
    public Button export;
    public Button qplay;
    public Text currentaction;
    public Text message;
    /// <summary>
    /// Refilled from the savable tag at the start of each save and each export; it carries nothing
    /// from one call to the next.
    /// </summary>
    GameObject[] objectswithtag;
    /// <summary>
    /// Turns a sprite's name into the numeric texture id used by the map records. Matching is on
    /// the exact name, and any name not listed gets 0, the same id as placeholder_texture.
    /// </summary>
    int texture2dtoint(SpriteRenderer selectedtexture)
    {
        Debug.Log(selectedtexture.sprite.name);
        switch (selectedtexture.sprite.name)
        {
            case "placeholder_texture":
                {
                    return 0;
                }
            case "doors":
                {
                    return 1;
                }
            case "crate":
                {
                    return 2;
                }
            case "fridge":
                {
                    return 3;
                }
            case "vendingmachine":
                {
                    return 4;
                }
            case "whitecrackedwall":
                {
                    return 5;
                }
            case "suicide":
                {
                    return 6;
                }
            case "brokenvendingmachine":
                {
                    return 7;
                }
            case "barrel":
                {
                    return 8;
                }
            case "chains":
                {
                    return 9;
                }
            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Each listener either forwards a code to clickactionsel or calls save or export directly; the
    /// codes match the cases there.
    /// </summary>
    void Start()
    {
        save.onClick.AddListener(() => saveclicked());
        delaction.onClick.AddListener(() => clickactionsel(2));
        placeaction.onClick.AddListener(() => clickactionsel(1));
        exit.onClick.AddListener(() => clickactionsel(3));
        qplay.onClick.AddListener(() => clickactionsel(4));
        export.onClick.AddListener(() => exportclicked());
    }

    /// <summary>
    /// Codes 1 and 2 set spawngameobject.currentaction and the label text, 3 loads build index 1, 4
    /// is quick play, and any other code does nothing.
    /// </summary>
    void clickactionsel(int type)
    {
        switch (type)
        {
            case 1:
                {
                    spawngameobject.currentaction = 1;
                    currentaction.text = "currently selected action : place";
                    break;
                }
            case 2:
                {
                    spawngameobject.currentaction = 2;
                    currentaction.text = "currently selected action : delete";
                    break;
                }
            case 3:
                {
                    SceneManager.LoadScene(1);
                    break;
                }
            case 4:
                {
                    // The map name is kept across globalvars.resetvars and written back before
                    // saving and exporting, because both build their file path from it. The scene
                    // load comes last, so both files are written first.
                    string name = globalvars.createdmapname;
                    globalvars.resetvars();
                    globalvars.createdmapname = name;
                    saveclicked();
                    exportclicked();
                    SceneManager.LoadScene(11);
                    break;
                }
            default:
                {
                    break;
                }
        }

    }

    /// <summary>
    /// Passing true to GetComponentsInChildren also visits inactive children and the object's own
    /// transform, so an object itself named hitbox counts too. Returns true on the first match.
    /// </summary>
    private bool hasahitbox(GameObject gameobject)
    {
        foreach (Transform child in gameobject.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == "hitbox")
            {
                return true;
            }
        }
        return false;
    }

    void exportclicked()
    {
        objectswithtag = GameObject.FindGameObjectsWithTag("savable");
        StringWriter sw = new StringWriter();
        using (var writer = new JsonTextWriter(sw))
        {
            // The whole map is one JSON array, with object records first and tile records after
            // them.
            writer.WriteStartArray();
            foreach (var item in objectswithtag)
            {
                // Formatting.None writes the array on a single line with no indentation.
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();
                writer.WritePropertyName("posx");
                writer.WriteValue(item.transform.position.x);
                writer.WritePropertyName("posy");
                writer.WriteValue(item.transform.position.y);
                writer.WritePropertyName("posz");
                writer.WriteValue(item.transform.position.z);
                writer.WritePropertyName("rotx");
                writer.WriteValue(item.transform.rotation.x);
                writer.WritePropertyName("roty");
                writer.WriteValue(item.transform.rotation.y);
                writer.WritePropertyName("rotz");
                writer.WriteValue(item.transform.rotation.z);
                writer.WritePropertyName("rotw");
                writer.WriteValue(item.transform.rotation.w);
                writer.WritePropertyName("scalex");
                writer.WriteValue(item.transform.localScale.x);
                writer.WritePropertyName("scaley");
                writer.WriteValue(item.transform.localScale.y);
                writer.WritePropertyName("scalez");
                writer.WriteValue(item.transform.localScale.z);
                writer.WritePropertyName("colorr");
                // Every savable object needs a SpriteRenderer here. Without one the colour read
                // throws, and the export stops before the file is touched.
                writer.WriteValue(item.gameObject.GetComponent<SpriteRenderer>().color.r);
                writer.WritePropertyName("colorg");
                writer.WriteValue(item.gameObject.GetComponent<SpriteRenderer>().color.g);
                writer.WritePropertyName("colorb");
                writer.WriteValue(item.gameObject.GetComponent<SpriteRenderer>().color.b);
                writer.WritePropertyName("colora");
                writer.WriteValue(item.gameObject.GetComponent<SpriteRenderer>().color.a);
                writer.WritePropertyName("hitbox");
                writer.WriteValue(hasahitbox(item));
                writer.WritePropertyName("textureid");
                // The texture id is looked up by exact world position. A miss leaves result at 0,
                // which texture2dtoint also returns for placeholder_texture.
                spawngameobject.spritetextureids.TryGetValue(item.transform.position, out int result);
                writer.WriteValue(result);
                writer.WritePropertyName("type");
                // Type 0 marks a placed-object record, and type 1 marks a tile.
                writer.WriteValue(0);
                writer.WriteEndObject();
            }

            // Tiles come from the keys of spawngameobject.tileTags. Their records have zeroed
            // rotation and scale and no colour fields.
            foreach (var item in spawngameobject.tileTags)
            {
                writer.Formatting = Formatting.None;
                writer.WriteStartObject();
                writer.WritePropertyName("posx");
                writer.WriteValue(item.Key.x);
                writer.WritePropertyName("posy");
                writer.WriteValue(item.Key.y);
                writer.WritePropertyName("posz");
                writer.WriteValue(item.Key.z);
                writer.WritePropertyName("rotx");
                writer.WriteValue(0);
                writer.WritePropertyName("roty");
                writer.WriteValue(0);
                writer.WritePropertyName("rotz");
                writer.WriteValue(0);
                writer.WritePropertyName("rotw");
                writer.WriteValue(0);
                writer.WritePropertyName("scalex");
                writer.WriteValue(0);
                writer.WritePropertyName("scaley");
                writer.WriteValue(0);
                writer.WritePropertyName("scalez");
                writer.WriteValue(0);
                writer.WritePropertyName("hitbox");
                // A tile has a hitbox when its key also appears in spawngameobject.tilehitbox.
                writer.WriteValue(spawngameobject.tilehitbox.ContainsKey(item.Key));
                writer.WritePropertyName("textureid");
                spawngameobject.tiletextureids.TryGetValue(item.Key, out int result);
                writer.WriteValue(result);
                writer.WritePropertyName("type");
                writer.WriteValue(1);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }
        // An existing file is deleted and a missing one is created empty. Either way, WriteAllText
        // then writes the whole array.
        if (!File.Exists(globalvars.customlevelpath + globalvars.createdmapname + ".json"))
        {
            using (FileStream fs = File.Create(globalvars.customlevelpath + globalvars.createdmapname + ".json"))
            {
                fs.Close();
            }
        }
        else
        {
            File.Delete(globalvars.customlevelpath + globalvars.createdmapname + ".json");
        }
        File.WriteAllText(globalvars.customlevelpath + globalvars.createdmapname + ".json", sw.ToString());
        string text = File.ReadAllText(globalvars.customlevelpath + globalvars.createdmapname + ".json");
        File.WriteAllText(globalvars.customlevelpath + globalvars.createdmapname + ".json", text);
        // The notification runs as a coroutine owned by this component, so it keeps running only
        // while this object stays active.
        StartCoroutine(utils.send_notification("your map has been exported", message));
    }
    /// <summary>
    /// Builds the same array as exportclicked for the editor's own copy. Objects that fail while
    /// being written are skipped instead of stopping the save.
    /// </summary>
    void saveclicked()
    {
        objectswithtag = GameObject.FindGameObjectsWithTag("savable");
        StringWriter sw = new StringWriter();
        using (var writer = new JsonTextWriter(sw))
        {
            writer.WriteStartArray();
            // Formatting is set once, before either loop, so object and tile records are both
            // compact.
            writer.Formatting = Formatting.None;
            foreach (var item in objectswithtag)
            {
                // An exception from one object is swallowed, so the remaining objects and tiles
                // are still written. The colour is read first, so an object without a sprite
                // renderer throws before any of its record is written.
                try
                {
                    Color color = item.gameObject.GetComponent<SpriteRenderer>().color;
                    writer.WriteStartObject();
                    writer.WritePropertyName("posx");
                    writer.WriteValue(item.transform.position.x);
                    writer.WritePropertyName("posy");
                    writer.WriteValue(item.transform.position.y);
                    writer.WritePropertyName("posz");
                    writer.WriteValue(item.transform.position.z);
                    writer.WritePropertyName("rotx");
                    writer.WriteValue(item.transform.rotation.x);
                    writer.WritePropertyName("roty");
                    writer.WriteValue(item.transform.rotation.y);
                    writer.WritePropertyName("rotz");
                    writer.WriteValue(item.transform.rotation.z);
                    writer.WritePropertyName("rotw");
                    writer.WriteValue(item.transform.rotation.w);
                    writer.WritePropertyName("scalex");
                    writer.WriteValue(item.transform.localScale.x);
                    writer.WritePropertyName("scaley");
                    writer.WriteValue(item.transform.localScale.y);
                    writer.WritePropertyName("scalez");
                    writer.WriteValue(item.transform.localScale.z);
                    writer.WritePropertyName("colorr");
                    writer.WriteValue(color.r);
                    writer.WritePropertyName("colorg");
                    writer.WriteValue(color.g);
                    writer.WritePropertyName("colorb");
                    writer.WriteValue(color.b);
                    writer.WritePropertyName("colora");
                    writer.WriteValue(color.a);
                    writer.WritePropertyName("hitbox");
                    writer.WriteValue(hasahitbox(item));
                    writer.WritePropertyName("textureid");
                    // Same position lookup as in export; a miss writes 0.
                    spawngameobject.spritetextureids.TryGetValue(item.transform.position, out int result);
                    writer.WriteValue(result);
                    writer.WritePropertyName("type");
                    writer.WriteValue(0);
                    writer.WriteEndObject();
                }
                catch (System.Exception) { }
            }

            // Tile records use the same hitbox and texture-id lookups as in export and carry no
            // colour fields.
            foreach (var item in spawngameobject.tileTags)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("posx");
                writer.WriteValue(item.Key.x);
                writer.WritePropertyName("posy");
                writer.WriteValue(item.Key.y);
                writer.WritePropertyName("posz");
                writer.WriteValue(item.Key.z);
                writer.WritePropertyName("rotx");
                writer.WriteValue(item.Key.x);
                writer.WritePropertyName("roty");
                writer.WriteValue(item.Key.y);
                writer.WritePropertyName("rotz");
                writer.WriteValue(item.Key.z);
                writer.WritePropertyName("scalex");
                writer.WriteValue(item.Key.x);
                writer.WritePropertyName("scaley");
                writer.WriteValue(item.Key.y);
                writer.WritePropertyName("scalez");
                writer.WriteValue(item.Key.z);
                writer.WritePropertyName("hitbox");
                writer.WriteValue(spawngameobject.tilehitbox.ContainsKey(item.Key));
                writer.WritePropertyName("textureid");
                spawngameobject.tiletextureids.TryGetValue(item.Key, out int result);
                writer.WriteValue(result);
                writer.WritePropertyName("type");
                writer.WriteValue(1);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }
        // Same delete-or-create step as in export, under the editor path.
        if (!File.Exists(globalvars.editorcustomlevelpath + globalvars.createdmapname + ".json"))
        {
            using (FileStream fs = File.Create(globalvars.editorcustomlevelpath + globalvars.createdmapname + ".json"))
            {
                fs.Close();
            }
        }
        else
        {
            File.Delete(globalvars.editorcustomlevelpath + globalvars.createdmapname + ".json");
        }
        File.WriteAllText(globalvars.editorcustomlevelpath + globalvars.createdmapname + ".json", sw.ToString());
        StartCoroutine(utils.send_notification("your map has been saved", message));
    }
}
