/*
 * Raises a button label to full alpha while the mouse is over it and restores the label's starting
 * colour when it leaves. Hover effects are skipped whenever player one's pad is connected. Start
 * decides the lock state from locktype and shows lockicon when the button stays locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

public class onhover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool locked;
    public GameObject lockicon;
    private Text buttonText;
    public int locktype;
    private Color originalColor;
    private Color hoverColor;

    void Start()
    {
        // With locktype 0, locked stays true only when it was set, lockicon is assigned and
        // PlayerPrefs "totalwins" is 0 or less. With locktype 1, the icon is shown unless
        // globalvars.develop is set, and locked keeps its Inspector value. Other locktype values
        // leave locked as set.
        switch (locktype)
        {
            case 0:
                if (lockicon != null && locked)
                {
                    if (PlayerPrefs.GetInt("totalwins", 0) <= 0)
                    {
                        lockicon.SetActive(true);
                    }
                    else
                    {
                        this.locked = false;
                    }
                }
                else
                {
                    this.locked = false;
                }
                break;
            case 1:
                if (!globalvars.develop)
                {
                    lockicon.SetActive(true);
                }
                else
                {
                    this.locked = false;
                }
                break;
        }
        buttonText = gameObject.GetComponentInChildren<Text>();
        originalColor = buttonText.color;
        // The hover colour keeps the label's RGB and sets alpha to 1. A label that is already
        // opaque shows no visible change on hover.
        hoverColor = new Color(originalColor.r, originalColor.g, originalColor.b, 1.0f);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (XInputDotNetPure.GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            return;
        }
        if(locked == false)
        {
            // Change the button text color on hover
            buttonText.color = hoverColor;
        }
        else
        {
            // A locked button still highlights once "totalwins" is above 0, which matches the
            // locktype 0 unlock rule in Start.
            if (PlayerPrefs.GetInt("totalwins", 0) > 0)
            {
                buttonText.color = hoverColor;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (XInputDotNetPure.GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            return;
        }
        // Revert back to the original text color when not hovering
        buttonText.color = originalColor;
    }
}
