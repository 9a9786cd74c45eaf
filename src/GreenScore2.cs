using UnityEngine;

/// <summary>
/// Shows player one's second score marker once score1 is at least 2.
/// </summary>
public class GreenScore2 : MonoBehaviour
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
        if(ScoreTracker.score1 > 1)
        {
            solid.SetActive(true);
        }
        else
        {
            solid.SetActive(false);
        }
    }
}
