/*
 * Keeps both players' scores as statics. When either reaches 3, it shows that winner's banner for
 * about 1.5 s, zeroes both scores, sets newMatch and loads the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreTracker : MonoBehaviour
{

    public static int score1 = 0;

    public static int score2 = 0;

    public GameObject greenWins;

    public GameObject blueWins;

    public static bool newMatch;

    // Start is called before the first frame update
    void Start()
    {
        greenWins.SetActive(false);

        blueWins.SetActive(false);
    }

    /// <summary>
    /// Player numbers other than 1 and 2 change nothing.
    /// </summary>
    public static void UpdateScore(int player)
    {
        if(player == 1)
        {
            score1++;
        }
        else if(player == 2)
        {
            score2++;
        }

        Debug.Log(score1);
        Debug.Log(score2);
    }

    void Update()
    {
        if(score1 == 3 || score2 == 3)
        {
            StartCoroutine(newGame());
        }
    }

    IEnumerator newGame()
    {
        // score1 is checked first, so green's banner wins if both scores are 3.
        if(score1 ==3)
        {
            greenWins.SetActive(true);
        }
        else if (score2 == 3)
        {
            blueWins.SetActive(true);
        }

        yield return new WaitForSeconds(1.501f);

        greenWins.SetActive(false);
        blueWins.SetActive(false);

        score1 = 0;
        score2 = 0;

        newMatch = true;

        SceneManager.LoadScene("Menu");
    }
}
