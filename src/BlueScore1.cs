using UnityEngine;

/// <summary>
/// Shows player two's first score marker once score2 is at least 1.
/// </summary>
public class BlueScore1 : MonoBehaviour
{
    public GameObject solid;
    // Start is called before the first frame update
    void Start()
    {
        solid.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(ScoreTracker.score2 > 0)
        {
            solid.SetActive(true);
        }
        else
        {
            solid.SetActive(false);
        }
    }
}
