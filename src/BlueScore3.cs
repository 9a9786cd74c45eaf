using UnityEngine;

/// <summary>
/// Shows player two's third score marker once score2 reaches 3.
/// </summary>
public class BlueScore3 : MonoBehaviour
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
        if (ScoreTracker.score2 > 2)
        {
            solid.SetActive(true);
        }
        else
        {
            solid.SetActive(false);
        }
    }
}
