using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets player 1 drop through platforms by pressing S while standing on one.
/// </summary>
public class Interactions : MonoBehaviour
{
    Rigidbody2D rb;
    bool goThrough = true;
    public static bool touchPlatform = true;

    void Awake() {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // goThrough blocks a second drop before the first finishes.
        if (CharacterControl.hitInfo == "Platform" && Input.GetKeyDown(KeyCode.S) && goThrough == true) {
            StartCoroutine(goThroughPlatform());
        }
    }

    IEnumerator goThroughPlatform() {
        goThrough = false;
        // Turns off layer 10's collisions with layers 9 and 11 for 0.25 s, then restores them;
        // touchPlatform tells CharacterControl's ground rays the same.
        touchPlatform = false;
        Physics2D.IgnoreLayerCollision(9, 10, true);
        Physics2D.IgnoreLayerCollision(11, 10, true);
        yield return new WaitForSeconds(0.25f);
        Physics2D.IgnoreLayerCollision(9, 10, false);
        Physics2D.IgnoreLayerCollision(11, 10, false);
        touchPlatform = true;
        goThrough = true;
    }
}
