/*
 * Sets the sprite's alpha to 0.7 when the brightness_boost preference is 1, which is also the
 * default when unset, otherwise to 0.9843.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class brightness_boost : MonoBehaviour
{
    public SpriteRenderer sr;
	
	void Start()
	{
		if(PlayerPrefs.GetInt("brightness_boost",1) == 1)
			sr.color = new Color(1,1,1, 0.7f);
        else
		sr.color = new Color(1,1,1, 0.9843f);
	}

}
