/*
 * On scene start, shows the "Battlefield" or the "Error" stage object according to
 * MenuController.stage and moves this object to the matching position; any other stage, including
 * unset, picks Error.
 */
using UnityEngine;

public class NewGame : MonoBehaviour
{
    public GameObject battlefield;
    public GameObject error;

    // Start is called before the first frame update
    void Start()
    {
        battlefield = GameObject.Find("Battlefield");
        error = GameObject.Find("Error");
        if (MenuController.stage == "Battlefield") {
            battlefield.SetActive(true);
            error.SetActive(false);
            transform.position = new Vector2(3.6905f, 3.506752f);
        } else {
            battlefield.SetActive(false);
            error.SetActive(true);
            transform.position = new Vector2(3.6905f, 0.9537963f);
        }
    }
}
