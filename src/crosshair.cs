using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// The in-game crosshair, on the player scenes' cursor object that the guns and the camera aim at.
/// It takes the colour saved in the settings panel and follows the mouse, or with a pad the right
/// stick around the player.
/// </summary>
public class crosshair : MonoBehaviour
{
    public GameObject player;

    void Start()
    {
        GetComponent<SpriteRenderer>().color = utils.HexToRGBVector3(PlayerPrefs.GetString("cursorcolor", "#FFFFFF"));
    }

    void Update()
    {
        GamePadState state = GamePad.GetState(PlayerIndex.One);
        if (!state.IsConnected)
        {
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mouse.x, mouse.y, 0);
        }
        else if (state.ThumbSticks.Right.X != 0 || state.ThumbSticks.Right.Y != 0)
        {
            // 5 units from the player along the stick, movement's camera offset cap. A released
            // stick leaves the crosshair where it is.
            Vector3 direction = new Vector3(state.ThumbSticks.Right.X, state.ThumbSticks.Right.Y, 0).normalized;
            transform.position = new Vector3(player.transform.position.x + direction.x * 5, player.transform.position.y + direction.y * 5, 0);
        }
    }
}
