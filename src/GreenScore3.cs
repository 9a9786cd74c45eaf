using UnityEngine;

/// <summary>
/// Shows player one's third score marker once score1 reaches 3.
/// </summary>
public class GreenScore3 : MonoBehaviour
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
        if(ScoreTracker.score1 > 2)
        {
            solid.SetActive(true);
        }
        else
        {
            solid.SetActive(false);
        }
    }
}
