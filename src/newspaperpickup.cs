using UnityEngine;

/// <summary>
/// A newspaper lying in the story world, picked up as the tutorial gun is: walking up to it and
/// pressing the interact key (A on a pad) counts it in globalvars.newspaperspickedup, opens its
/// page (the newspaperui object) and hides the newspaper.
/// </summary>
public class newspaperpickup : tutorialgunpickup
{
    public GameObject page;

    protected override void pickup()
    {
        globalvars.newspaperspickedup++;
        page.SetActive(true);
    }
}
