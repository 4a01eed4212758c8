/*
 * Reads the stored experience, kill and death totals, decrypting each with globalvars.key, and
 * shows the player's rank, experience bar and kill/death ratio once at Start. Any value that
 * throws while decrypting, or fails to parse, counts as zero. Rank bands are 10000 × multiplier
 * experience wide, so changing the static multiplier moves every threshold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class mp_stats : MonoBehaviour
{
    long exp_value;
    public Text rank;
    public Text experience;
    public Text kd;
    public Slider experience_val;
    /// <summary>
    /// Scales every rank threshold; with the value 2 each band spans 20000 experience.
    /// </summary>
    public static int multiplier = 2;
    string[] rank_names =
    {
        "Unranked",
        "Copper",
        "Bronze",
        "Silver",
        "Gold",
        "Platinum",
        "Diamond"
    };
    public Texture2D[] rank_textures;
    public RawImage rank_img;

    void Start()
    {
        try
        {
            // TryParse leaves exp_value at zero when the decrypted text is not a number; the catch
            // covers exceptions thrown by the decrypt itself.
            long.TryParse(Encryption.DecryptString(PlayerPrefs.GetString("mp_exp", ""), globalvars.key), out exp_value);
        } 
        catch (Exception) 
        {
            exp_value = 0;
        }
        // Each band sets the slider range before the value so the bar fills from that band's
        // floor, e.g. 25000 with multiplier 2 falls in [20000, 40000), shows Copper and a bar a
        // quarter full. The first band leaves minValue as set in the scene.
        if (exp_value < 10000 * multiplier)
        {
            experience_val.maxValue = 10000 * multiplier;
            rank.text = rank_names[0];
            rank_img.texture = rank_textures[0];
            experience_val.value = exp_value;
        } 
        else if (exp_value >= 10000 * multiplier && exp_value < 20000 * multiplier) 
        {
            experience_val.minValue = 10000 * multiplier;
            experience_val.maxValue = 20000 * multiplier;
            experience_val.value = exp_value;
            rank.text = rank_names[1];
            rank_img.texture = rank_textures[1];
        }
        else if (exp_value >= 20000 * multiplier && exp_value < 30000 * multiplier)
        {
            experience_val.minValue = 20000 * multiplier;
            experience_val.maxValue = 30000 * multiplier;
            experience_val.value = exp_value;
            rank.text = rank_names[2];
            rank_img.texture = rank_textures[2];
        }
        else if (exp_value >= 30000 * multiplier && exp_value < 40000 * multiplier)
        {
            experience_val.minValue = 30000 * multiplier;
            experience_val.maxValue = 40000 * multiplier;
            experience_val.value = exp_value;
            rank.text = rank_names[3];
            rank_img.texture = rank_textures[3];
        }
        else if (exp_value >= 40000 * multiplier && exp_value < 50000 * multiplier)
        {
            experience_val.minValue = 40000 * multiplier;
            experience_val.maxValue = 50000 * multiplier;
            experience_val.value = exp_value;
            rank.text = rank_names[4];
            rank_img.texture = rank_textures[4];
        }
        else if (exp_value >= 50000 * multiplier && exp_value < 60000 * multiplier)
        {
            experience_val.minValue = 50000 * multiplier;
            experience_val.maxValue = 60000 * multiplier;
            experience_val.value = exp_value;
            rank.text = rank_names[5];
            rank_img.texture = rank_textures[5];
        }
        else if (exp_value >= 60000 * multiplier && exp_value < 70000 * multiplier)
        {
            experience_val.minValue = 60000 * multiplier;
            experience_val.maxValue = 70000 * multiplier;
            experience_val.value = exp_value;
            rank.text = rank_names[6];
            rank_img.texture = rank_textures[6];
        }
        else if (exp_value >= 70000 * multiplier)
        {
            // At or above 70000 × multiplier the range collapses to one point and the bar is
            // pinned full; this band reuses index 6, the last of the seven rank_names.
            experience_val.minValue = 70000 * multiplier;
            experience_val.maxValue = 70000 * multiplier;
            experience_val.value = experience_val.maxValue;
            rank.text = rank_names[6];
            rank_img.texture = rank_textures[6];
        }
        experience.text = string.Format("experience : {0}", exp_value);
        kd.text = "K/D: " + CalculateKDR().ToString();
    }

    /// <summary>
    /// Zero deaths is handled before dividing: no kills gives 0, any kills give decimal.MaxValue.
    /// Otherwise the ratio is rounded to two places, e.g. 7 kills and 3 deaths give 2.33;
    /// Math.Round on decimal rounds midpoints to even.
    /// </summary>
    public decimal CalculateKDR()
    {
        int totaldeaths;
        int totalkills;
        //tot deaths
        string rawdeaths = PlayerPrefs.GetString("mp_totaldeaths", "0");
        try
        {
            int.TryParse(Encryption.DecryptString(rawdeaths, globalvars.key), out totaldeaths);
        }
        catch (Exception)
        {
            totaldeaths = 0;
        }

        //tot kills
        string rawkills = PlayerPrefs.GetString("mp_totalkills", "0");
        try
        {
            int.TryParse(Encryption.DecryptString(rawkills, globalvars.key), out totalkills);
        }
        catch (Exception)
        {
            totalkills = 0;
        }

        if (totaldeaths == 0)
        {
            if (totalkills == 0)
            {
                return 0.0m;
            } else
            {
                return decimal.MaxValue;
            }
        }

        return Math.Round((decimal)totalkills / totaldeaths, 2);
    }
}
