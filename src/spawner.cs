/*
 * Spawns waves of enemies at each spawn point that is set, placing them under the navmesh object.
 * Start places the first batch. Unless bot_ffa is set, Update spawns another batch whenever
 * globalvars.zombiesleft reaches zero, then resets zombiesleft and advances the wave.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class spawner : MonoBehaviour
{
	public GameObject[] spawners;

	public GameObject enemy;

	public bool bot_ffa;

	public bool firstwave;

    public GameObject navmesh;
    public Text message;


    /// <summary>
    /// Enemies per spawn point: 1 in bot_ffa mode or on the first wave, otherwise 2 below wave 25,
    /// 4 for waves 25 to 49 and 6 from wave 50. For example, 3 spawn points at wave 30 give 12
    /// enemies.
    /// </summary>
    int maxzombspawn()
	{
		if (bot_ffa == true) { return 1; }

		if (firstwave == true) { return 1; }

		if (globalvars.wave < 25)
        {
			return 2;
        }else if(globalvars.wave >= 25 && globalvars.wave < 50)
        {
			return 4;
        }else if(globalvars.wave >= 50)
        {
			return 6;
        }

        return 2;
    }

    void Start()
    {
		Debug.Log(gameObject.name);
		foreach (var s in spawners)
		{


			if (s != null)
			{
				for (int i = 0; i < maxzombspawn(); i++)
				{
					GameObject e = Instantiate(enemy, s.transform.position, Quaternion.identity, navmesh.transform);
					e.SetActive(true);
				}
			}
		}
    }

    private void LateUpdate()
    {
		GameObject.FindGameObjectsWithTag("enemy").Count(enemy => enemy.activeSelf);
    }
    // Update is called once per frame
    void Update()
    {
        // In bot_ffa mode only the batch placed by Start ever spawns.
        if (bot_ffa == false)
        {
            if (globalvars.zombiesleft <= 0)
			{
                foreach (var s in spawners)
                {


                    if (s != null)
                    {
                        for (int i = 0; i < maxzombspawn(); i++)
                        {
                            GameObject e = Instantiate(enemy, s.transform.position, Quaternion.identity, navmesh.transform);
                            e.SetActive(true);
                        }
                    }
                }

				// The notice shows the wave number before the increment below, and wave 1 gets no
				// notice.
				if(globalvars.wave != 1)
                StartCoroutine(utils.send_notification("wave " + globalvars.wave, message));

				// Counted right after spawning, so the new batch is included along with any
				// enemies still active.
				globalvars.zombiesleft = GameObject.FindGameObjectsWithTag("enemy").Count(enemy => enemy.activeSelf);
                firstwave = false;
                globalvars.wave++;
            }
			
        }

    }
}
