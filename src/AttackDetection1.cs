/*
 * Scores a point for player two when this object's trigger is entered while it is tagged
 * "Player1", or when doCoroutine is called, as CharacterControl does on a blastzone hit. The
 * coroutine hides this sprite, raises the static p2Win flag that PlayerMovement checks before
 * reading input, waits 1.5 s, then puts both slimes at stage-dependent start positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackDetection1 : MonoBehaviour
{
    SpriteRenderer render;
    public static bool reset;
    GameObject player2;
    /// <summary>
    /// Static, so AttackDetection2 and PlayerMovement can read it; it is true only during the 1.5 s
    /// pause after a point.
    /// </summary>
    public static bool p2Win;

    public void Awake() {
        render = gameObject.GetComponent<SpriteRenderer>();
        player2 = GameObject.Find("BlueSlime");
    }

    public void OnTriggerEnter2D (Collider2D other)
    {
        if (gameObject.tag == "Player1") {
            StartCoroutine(p2Wins());
        }
    }

    public void doCoroutine() {
        StartCoroutine(p2Wins());
    }

    IEnumerator p2Wins()
    {
        // Skips the point if either player already won this exchange, so a trade, or a second hit
        // or fall during the pause, scores only once.
        if (AttackDetection2.p1Win == false && p2Win == false) {
            render.enabled = false;
            p2Win = true;
            ScoreTracker.UpdateScore(2);
            yield return new WaitForSeconds(1.5f);
            render.enabled = true;
            p2Win = false;
            // MenuController sets stage before loading the Battle scene; any other value,
            // including unset, takes the second pair of positions.
            if (MenuController.stage == "Battlefield") {
                transform.position = new Vector2(-2.052f, 1.233f);
                player2.transform.position = new Vector2(8.692f, 1.233f);
            } else {
                transform.position = new Vector2(-2.397f, 0.94f);
                player2.transform.position = new Vector2(9.68f, 0.94f);
            }
        }
    }
}
