/*
 * Reads the second player's input each frame and hands it to CharacterControl2 on each physics
 * step, pausing both while either win flag is set. Update records held and just-pressed flags and
 * picks the gravity scale; FixedUpdate uses the one-shot flags and then clears them, so a press
 * made between physics steps is neither lost nor repeated.
 */
using UnityEngine;

public class PlayerMovement2 : MonoBehaviour
{
    public float runSpeed = 40f;

    public CharacterControl2 controller;

    private float horizontalMove;

    private bool jump;

    private bool jumpOneFrame;

    public string directionFacing;

    private Rigidbody2D rb;

    private bool airdodgeRequest;

    void Awake()
    {
        controller = GetComponent<CharacterControl2>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {

        if (!AttackDetection1.p2Win && !AttackDetection2.p1Win)
        {
            horizontalMove = Input.GetAxisRaw("Horizontal2") * runSpeed;

            if (Input.GetKey(KeyCode.Keypad0))
            {
                jump = true;
            }
            else
            {
                jump = false;

            }

            if (Input.GetKeyDown(KeyCode.Keypad0))
            {
                jumpOneFrame = true;

            }

            // Gravity is 2.5 while falling, 2 while rising without a new press, and 1 otherwise.
            // It is zero during an air dodge so the dodge velocity keeps a straight line.
            if (!CharacterControl2.airdodging)
            {
                if (rb.velocity.y < 0)
                {
                    rb.gravityScale = 2.5f;
                }
                else if (rb.velocity.y > 0 && !jumpOneFrame)
                {
                    rb.gravityScale = 2f;
                }
                else
                {
                    rb.gravityScale = 1f;
                }
            }
            else
            {
                rb.gravityScale = 0f;
            }

            if (Input.GetKeyDown(KeyCode.Keypad8))
            {
                airdodgeRequest = true;
            }
        }

    }

    void FixedUpdate()
    {
        if (!AttackDetection1.p2Win && !AttackDetection2.p1Win)
        {
            // Move our character

            if (!CharacterControl2.hitstun)
            {
                // Move and Jump are skipped during hitstun, but Airdodge still runs so a dodge in
                // progress keeps reapplying its velocity.
                controller.Move(horizontalMove * Time.fixedDeltaTime, jumpOneFrame);

                controller.Jump(jumpOneFrame, jump);
            }

            controller.Airdodge(airdodgeRequest);

            jumpOneFrame = false;
            airdodgeRequest = false;
        }
    }
}
