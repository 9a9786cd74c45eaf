using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interactions2 : MonoBehaviour
{
    public static bool touchPlatform = true;

    private Rigidbody2D rb;

    /// <summary>
    /// Stops a second drop from starting while one is running.
    /// </summary>
    private bool goThrough = true;


    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if(CharacterControl2.hitInfo == "Platform" && Input.GetKeyDown(KeyCode.DownArrow))
        {
            if(goThrough)
            {
                StartCoroutine(goThroughPlatform());
            }
        }
    }

    /// <summary>
    /// Turns off collision between layer 12 and layers 9 and 11 for 0.3 s so the player can fall
    /// through, and touchPlatform with it so the ground rays agree; these layer numbers must match
    /// the project's layers.
    /// </summary>
    IEnumerator goThroughPlatform()
    {
        goThrough = false;
        touchPlatform = false;
        Physics2D.IgnoreLayerCollision(9, 12, true);
        Physics2D.IgnoreLayerCollision(11, 12, true);

        yield return new WaitForSeconds(0.3f);

        Physics2D.IgnoreLayerCollision(9, 12, false);
        Physics2D.IgnoreLayerCollision(11, 12, false);
        touchPlatform = true;

        goThrough = true;
    }
}
