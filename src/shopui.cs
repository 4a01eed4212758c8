/*
 * Runs an in-game shop where mana buys ammo, an assault rifle, a shotgun or a speed boost, and
 * which closes through a close button or the back input. Mouse clicks and gamepad A both end in
 * eventbtn. Start wires each button's onClick to an event code, and the gamepad path invokes
 * onClick on the highlighted entry of rects_btns. With a pad, D-pad up and down move the
 * highlight, recolour the label text and set the scrollbar from scrollbarval. The btnstate fields
 * make each D-pad or A press act only once until the button is released. Shop state and purchases
 * are written into globalvars.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XInputDotNetPure;

public class shopui : MonoBehaviour
{
	private Color originalColor;
	private Color hoverColor;
	int selectedbtn = 0;

	public GameObject cursor;
	public Button closeshop;
    public Button buyshotgun;
    public Button buyar;
    public Button buyammo;
    public Button speedboost;
	public AudioSource purchase;
    public ScrollRect scrollView;
    public RectTransform[] rects;

    public Button[] rects_btns;

	public GameObject ui;


    /// <summary>
    /// Maps the highlighted row to a vertical scrollbar value, where 1 is the top. Row 0 gives 1
    /// and row 2 gives 0.6. Rows 3 and 4, and any other index, go to the bottom, 0.
    /// </summary>
    float scrollbarval()
    {
        switch (selectedbtn)
        {
            case 0:
                return 1f;
            case 1:
                return 0.8f; 
            case 2:
                return 0.6f;
            case 3:
                return 0f;
            case 4:
                return 0f;
            
            default:
                return 0f;
        }
    }


	/// <summary>
	/// Each latch is 0 when the button is free and 1 once a press has been handled, until that
	/// button is released.
	/// </summary>
	int btnstateup = 0;
	int btnstatedown = 0;
	int btnstate_A = 0;

    void Start()
	{
		// Unselected labels are black at alpha about 0.75, and hoverColor is the same black fully
		// opaque.
		originalColor = new Color(0,0,0,0.7529412f);

        hoverColor = new Color(
              originalColor.r,
              originalColor.g,
              originalColor.b,
              1f
          );


        // The highlight is drawn only when a pad is connected at Start, and it begins on the first
        // row.
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            rects_btns[selectedbtn].GetComponentInChildren<Text>().color = hoverColor;

			scrollView.GetComponentInChildren<Scrollbar>().value = scrollbarval();
		}

		globalvars.endless_mode_isinshop = true;

		// Event codes are 1 close, 2 ammo, 3 rifle, 4 shotgun and 5 speed boost. Any button left
		// unassigned gets no listener.
		if(closeshop != null) closeshop.onClick.AddListener(() => eventbtn(1));
		if (buyammo != null) buyammo.onClick.AddListener(() => eventbtn(2));
		if (buyar != null) buyar.onClick.AddListener(() => eventbtn(3));
		if (buyshotgun != null) buyshotgun.onClick.AddListener(() => eventbtn(4));
		if (speedboost != null) speedboost.onClick.AddListener(() => eventbtn(5));
    }

    // The A press that opened the shop may still be held, so A must be released before it
    // clicks a row.
    void OnEnable()
    {
        btnstate_A = 1;
    }

    private void eventbtn(int e)
    {
        switch (e)
		{
			// Closing the shop restores movement, locks and hides the system cursor, and shows the
			// in-game cursor object.
			case 1:
				globalvars.canmove = true;
				globalvars.cantpause = false;
				cursor.SetActive(true);
				Cursor.lockState = CursorLockMode.Locked;
				Cursor.visible = false;
				globalvars.endless_mode_isinshop = false;
				ui.SetActive(false);
				break;
			case 2:
				// 50 mana buys 30 reserve rounds, and this can be bought any number of times.
				if (globalvars.mana >= 50)
				{
					globalvars.mana -= 50;
					globalvars.totalammo += 30;
					purchase.Play();
				}
				break;
			case 3:
				// The label text "purchased" acts as the bought flag, so the rifle sells once.
				// Mana is checked before the cost is taken, so this step cannot make it negative.
				if (globalvars.mana >= 1500 && buyar.GetComponentInChildren<Text>().text != "purchased")
				{
					globalvars.mana -= 1500;
					globalvars.inventory.Add(globalvars.items.AR);
					purchase.Play();
					buyar.GetComponentInChildren<Text>().text = "purchased";
				}
				break;
			case 4:
				if (globalvars.mana >= 750 && buyshotgun.GetComponentInChildren<Text>().text != "purchased")
				{
					globalvars.mana -= 750;
					globalvars.inventory.Add(globalvars.items.Shotgun);
					purchase.Play();
					buyshotgun.GetComponentInChildren<Text>().text = "purchased";
				}
				break;
			case 5:
				if (globalvars.mana >= 150 && speedboost.GetComponentInChildren<Text>().text != "purchased")
				{
					globalvars.mana -= 150;
					// bonusspeed is set, not added to, so the boost does not stack.
					globalvars.bonusspeed = 3;
					purchase.Play();
					speedboost.GetComponentInChildren<Text>().text = "purchased";
				}
				break;
			default:
				break;
		}
	}


	// Update is called once per frame
	void Update()
    {
        // Back closes the shop like code 1, but it also sets waittillkeyuppause and leaves
        // cantpause unchanged.
        if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.BACK]) || GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
        {
            globalvars.canmove = true;
            globalvars.waittillkeyuppause = true;
            cursor.SetActive(true);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            globalvars.endless_mode_isinshop = false;
            ui.SetActive(false);
        }



        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed && btnstateup == 0)
            {
                // At the top row, up changes nothing but still sets the latch.
                if (selectedbtn - 1 < 0)
                {
                    selectedbtn = 0;
                }
                else
                {
                    rects_btns[selectedbtn].GetComponentInChildren<Text>().color = originalColor;
                    selectedbtn--;
                    rects_btns[selectedbtn].GetComponentInChildren<Text>().color = hoverColor;
                    scrollView.GetComponentInChildren<Scrollbar>().value = scrollbarval();
                }

                btnstateup = 1;
            }
            else if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released)
            {
                btnstateup = 0;
            }


            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed && btnstatedown == 0)
            {

                // Down stops at the last entry of rects_btns.
                if (selectedbtn + 1 <= rects_btns.Length - 1)
                {
                    rects_btns[selectedbtn].GetComponentInChildren<Text>().color = originalColor;
                    selectedbtn++;
                    rects_btns[selectedbtn].GetComponentInChildren<Text>().color = hoverColor;
                    scrollView.GetComponentInChildren<Scrollbar>().value = scrollbarval();
                }

                btnstatedown = 1;
            }
            else if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released)
            {
                btnstatedown = 0;
            }


            // Acts only on the first frame of a press and runs the same eventbtn listener a mouse
            // click would.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && btnstate_A == 0)
            {
                btnstate_A = 1;
                rects_btns[selectedbtn].onClick.Invoke();
            }
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            {
                btnstate_A = 0;
            }
        }

		


        
    }
}
