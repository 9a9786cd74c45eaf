/*
 * Shows the solid object only while ScoreTracker.score2 is at least 2, hiding it at start and
 * rechecking it every frame.
 */
using UnityEngine;

public class BlueScore2 : MonoBehaviour
{
    public GameObject solid;
    void Start()
    {
        solid.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (ScoreTracker.score2 > 1)
        {
            solid.SetActive(true);
        }
        else
        {
            solid.SetActive(false);
        }
    }
}
