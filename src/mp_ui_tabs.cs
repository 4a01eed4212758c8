/*
 * Switches between three panels, bot, stats and LAN, from three tab buttons. Each click shows its
 * panel, hides the other two and marks the chosen tab by setting its label's alpha to 1 and the
 * others' to 0.5, keeping their colors. Start only wires the buttons, so the panels keep their
 * scene states until the first click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class mp_ui_tabs : MonoBehaviour
{
    public Button bot;
    public Button stats;
    public Button lan;
    public GameObject bot_ui;
    public GameObject stats_ui;
    public GameObject lan_ui;
    void Start()
    {
        // Each listener is added in its own try with an empty catch, so an unassigned button skips
        // only its own wiring and the rest still get theirs.
        try
        {
            bot.onClick.AddListener(delegate
            {
                clickevents(1);
            });
        }
        catch(Exception ) { }
        try
        {
            lan.onClick.AddListener(delegate
            {
                clickevents(2);
            });
        }
        catch(Exception ) { }
        try
        {
            stats.onClick.AddListener(delegate
            {
                clickevents(3);
            });
        }
        catch(Exception ) { }
    }
    /// <summary>
    /// Case numbers are fixed by Start: 1 bot, 2 LAN, 3 stats. Any other value changes nothing.
    /// </summary>
    void clickevents(int e)
    {
        switch (e)
        {
            case 1:
                bot_ui.SetActive(true);
                stats_ui.SetActive(false);
                lan_ui.SetActive(false);
                // Each label's color is read back and rebuilt with a new alpha so only the alpha
                // changes; every branch must set all three labels, or a label from an earlier
                // click keeps its old alpha.
                lan.GetComponentInChildren<Text>().color = new Color(lan.GetComponentInChildren<Text>().color.r, lan.GetComponentInChildren<Text>().color.g, lan.GetComponentInChildren<Text>().color.b, 0.5f);
                stats.GetComponentInChildren<Text>().color = new Color(stats.GetComponentInChildren<Text>().color.r, stats.GetComponentInChildren<Text>().color.g, stats.GetComponentInChildren<Text>().color.b, 0.5f);
                bot.GetComponentInChildren<Text>().color = new Color(bot.GetComponentInChildren<Text>().color.r, bot.GetComponentInChildren<Text>().color.g, bot.GetComponentInChildren<Text>().color.b, 1f);
                break;
            case 2:
                bot_ui.SetActive(false);
                stats_ui.SetActive(false);
                lan_ui.SetActive(true);
                lan.GetComponentInChildren<Text>().color = new Color(lan.GetComponentInChildren<Text>().color.r, lan.GetComponentInChildren<Text>().color.g, lan.GetComponentInChildren<Text>().color.b, 1f);
                stats.GetComponentInChildren<Text>().color = new Color(stats.GetComponentInChildren<Text>().color.r, stats.GetComponentInChildren<Text>().color.g, stats.GetComponentInChildren<Text>().color.b, 0.5f);
                bot.GetComponentInChildren<Text>().color = new Color(bot.GetComponentInChildren<Text>().color.r, bot.GetComponentInChildren<Text>().color.g, bot.GetComponentInChildren<Text>().color.b, 0.5f);
                break;
            case 3:
                bot_ui.SetActive(false);
                stats_ui.SetActive(true);
                lan_ui.SetActive(false);
                lan.GetComponentInChildren<Text>().color = new Color(lan.GetComponentInChildren<Text>().color.r, lan.GetComponentInChildren<Text>().color.g, lan.GetComponentInChildren<Text>().color.b, 0.5f);
                stats.GetComponentInChildren<Text>().color = new Color(stats.GetComponentInChildren<Text>().color.r, stats.GetComponentInChildren<Text>().color.g, stats.GetComponentInChildren<Text>().color.b, 1f);
                bot.GetComponentInChildren<Text>().color = new Color(bot.GetComponentInChildren<Text>().color.r, bot.GetComponentInChildren<Text>().color.g, bot.GetComponentInChildren<Text>().color.b, 0.5f);
                break;
        }
    }

}
