/*
 * Switches between the title and stage-select screens and loads the Battle scene after storing the
 * chosen stage in a static string that NewGame and the AttackDetection scripts read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public GameObject Title;
    public GameObject Stage;
    public static string stage;
    private bool backspace;

    // Start is called before the first frame update
    void Start()
    {
        Title = GameObject.Find("Title Screen");
        Stage = GameObject.Find("Stage Screen");
        Title.SetActive(true);
        Stage.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // && binds tighter than ||, so the stage screen also opens whenever ScoreTracker.newMatch
        // is set, unless Back has set backspace; pressing space on the title clears it again.
        if ((Input.GetKey("space") && Title.active) || ScoreTracker.newMatch && !backspace) { 
            Title.SetActive(false);
            Stage.SetActive(true);
            backspace = false;
        }
    }

    public void Battlefield() {
        SceneManager.LoadScene("Battle");
        stage = "Battlefield";
    }

    public void Error() {
        SceneManager.LoadScene("Battle");
        stage = "Error";
    }

    public void Back() {
        Stage.SetActive(false);
        Title.SetActive(true);
        backspace = true;
    }

    public void Quit() {
        Application.Quit();
    }
}
