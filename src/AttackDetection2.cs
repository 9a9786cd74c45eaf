/*
 * Scores a point for player one when this object's trigger is entered while it is tagged
 * "Player2", or when doCoroutine is called. The coroutine hides this sprite, raises the static
 * p1Win flag that PlayerMovement checks before reading input, waits 1.5 s, then puts both slimes
 * at stage-dependent start positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackDetection2 : MonoBehaviour
{
    SpriteRenderer render;
    public static bool reset;
    GameObject player1;
    /// <summary>
    /// Static, so AttackDetection1 and PlayerMovement can read it; it is true only during the 1.5 s
    /// pause after a point.
    /// </summary>
    public static bool p1Win;

    public void Awake() {
        render = gameObject.GetComponent<SpriteRenderer>();
        player1 = GameObject.Find("GreenSlime");
    }

    public void OnTriggerEnter2D (Collider2D other)
    {
        if (gameObject.tag == "Player2") {
            StartCoroutine(p1Wins());
        }
    }

    public void doCoroutine() {
        StartCoroutine(p1Wins());
    }

    IEnumerator p1Wins()
    {
        // Skips the point if either player already won this exchange, so a trade, or a second hit
        // or fall during the pause, scores only once.
        if (AttackDetection1.p2Win == false && p1Win == false) {
            render.enabled = false;
            p1Win = true;
            ScoreTracker.UpdateScore(1);
            yield return new WaitForSeconds(1.5f);
            render.enabled = true;
            p1Win = false;
            // MenuController sets stage before loading the Battle scene; any other value,
            // including unset, takes the second pair of positions.
            if (MenuController.stage == "Battlefield") {
                transform.position = new Vector2(8.692f, 1.233f);
                player1.transform.position = new Vector2(-2.052f, 1.233f);
            } else {
                transform.position = new Vector2(9.68f, 0.94f);
                player1.transform.position = new Vector2(-2.397f, 0.94f);
            }
        }
    }
}
