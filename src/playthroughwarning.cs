/*
 * Wires the child buttons named "yes" and "no" to Event. "yes" stores PlayerPrefs "playwarn" = 1
 * and loads build-index scene 2; "no" hides the warning. Both names must exist among the children
 * before Start adds the listeners.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class playthroughwarning : MonoBehaviour
{
    Button yes, no;
    // Start is called before the first frame update
    void Start()
    {
        foreach (Button i in GetComponentsInChildren<Button>())
        {
            // If several children share a name, the last one found is kept.
            switch (i.name)
            {
                case "yes":
                    yes = i;
                    break;
                case "no":
                    no = i;
                    break;
            }
        }

        yes.onClick.AddListener(() => Event(1));
        no.onClick.AddListener(() => Event(2));
    }

    public void Event(int type)
    {
        switch (type)
        {
            case 1:
                PlayerPrefs.SetInt("playwarn", 1);
                SceneManager.LoadScene(2);
                break;
            case 2:
                gameObject.SetActive(false);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
