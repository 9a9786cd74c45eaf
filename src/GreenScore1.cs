using UnityEngine;

/// <summary>
/// Shows player one's first score marker once score1 is at least 1.
/// </summary>
public class GreenScore1 : MonoBehaviour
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
        if(ScoreTracker.score1 > 0)
        {
            solid.SetActive(true);
        }
        else
        {
            solid.SetActive(false);
        }
    }
}
