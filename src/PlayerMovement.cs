/*
 * Reads player one's keys in Update and hands them to CharacterControl in FixedUpdate. One-frame
 * presses are latched in flags that FixedUpdate clears after use, so a press between physics steps
 * is not lost. Both stop while either AttackDetection win flag is up.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterControl controller;

    public float runSpeed = 40f;

    float horizontalMove = 0f;
    bool jump = false;
    bool jumpOneFrame = false;

    public string directionFacing; 

    Rigidbody2D rb;
    bool airdodgeRequest = false;

    void Awake() {
        controller = GetComponent<CharacterControl>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (AttackDetection2.p1Win == false && AttackDetection1.p2Win == false) {
            horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;

            if (Input.GetKey("space")) {
                jump = true;
            } else {
                jump = false;
            }

            if (Input.GetKeyDown("space")) {
                jumpOneFrame = true;
            }

            if (!CharacterControl.airdodging) {
                // Gravity is 2.5 while falling and 2 while rising; it is 1 at rest or on the step
                // jump was just pressed, and 0 during an airdodge.
                if (rb.velocity.y < 0) {
                    rb.gravityScale = 2.5f;
                }
                else if (rb.velocity.y > 0 && !jumpOneFrame) {
                    rb.gravityScale = 2f;
                } else {
                    rb.gravityScale = 1f;
                }
            } else {
                rb.gravityScale = 0;
            }

            if (Input.GetKeyDown(KeyCode.U)) {
                airdodgeRequest = true;
            }

            if (Input.GetKey(KeyCode.I)) {
                controller.Attack();
            }
        }
    }

    private void FixedUpdate() {
        if (AttackDetection2.p1Win == false && AttackDetection1.p2Win == false) {
            if (CharacterControl.hitstun == false) {
                //  Movement Request
                controller.Move(horizontalMove * Time.fixedDeltaTime, jumpOneFrame);
                controller.Jump(jumpOneFrame, jump);
            }

            //  Airdodge Request
            controller.Airdodge(airdodgeRequest);

            // The clears sit inside the win check, so a press latched just before a point stays
            // set through the pause and is used when play resumes.
            jumpOneFrame = false;
            airdodgeRequest = false;
        }
    }
}
