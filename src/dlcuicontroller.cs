/*
 * Drives the extra-level menu from gamepad one. D-pad left and right step dlcui's shared level
 * index, A invokes the selected element's Button, and Back hides the UI and re-enables
 * uicontrollerbrowse. Each press acts once, because dpadstate and btnstate block repeats until
 * release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using XInputDotNetPure;

public class dlcuicontroller : MonoBehaviour
{
	public GameObject ui;
	public GameObject[] elements;

	int dpadstate, btnstate, selectedelem = 0;
	Color originalcolor, hovercolor;


	void Start()
	{
		// Only the first element is highlighted, by forcing its text alpha to 1; selectedelem
		// stays 0 in this component.
		originalcolor = elements[selectedelem].GetComponentInChildren<Text>().color;
		hovercolor = new Color(elements[selectedelem].GetComponentInChildren<Text>().color.r, elements[selectedelem].GetComponentInChildren<Text>().color.g,elements[selectedelem].GetComponentInChildren<Text>().color.b, 1);
		elements[selectedelem].GetComponentInChildren<Text>().color = new Color(elements[selectedelem].GetComponentInChildren<Text>().color.r, elements[selectedelem].GetComponentInChildren<Text>().color.g,elements[selectedelem].GetComponentInChildren<Text>().color.b, 1);
    }

    void FixedUpdate()
    {
        if(GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
        {
            uicontrollerbrowse.disabled = false;
            ui.SetActive(false);
        }
        if(GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
		{
			if (dpadstate == 0)
			{
				dpadstate = 1;
				// Uses the same 0..3 range as dlcui's arrow buttons.
				dlcui.dlclvlselected=Mathf.Clamp(dlcui.dlclvlselected-1,0,3);
			}
		}
		if(GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
		{
			if (dpadstate == 0)
			{
				dpadstate = 1;
				dlcui.dlclvlselected=Mathf.Clamp(dlcui.dlclvlselected+1,0,3);
			}
		}

		// The D-pad latch resets only when controllerutils reports the pad released, so holding
		// left moves one step per press.
		if(controllerutils.dpadisreleased())
			dpadstate = 0;

		if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
		{
			if (btnstate == 0)
			{
				btnstate= 1;
				elements[selectedelem].GetComponent<Button>().onClick.Invoke();
			}
		}
		if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
			btnstate = 0;
    }
}
