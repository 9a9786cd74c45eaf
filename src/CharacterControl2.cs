/*
 * Drives the second player's character. FixedUpdate casts three short rays downward and sorts what
 * lies underfoot into the static isGrounded and hitInfo, and PlayerMovement2 then calls Move, Jump
 * and Airdodge on each physics step with the input it collected. The static flags isGrounded,
 * airdodging, hitstun, directionFacing and hitInfo are shared with other scripts and by every
 * instance of this class. Coroutines time the short hop, air dodge, wavedash, attack and
 * turnaround windows by flipping these flags, and the hitstun set here stops PlayerMovement2 from
 * calling Move and Jump until a coroutine clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterControl2 : MonoBehaviour
{
    private Rigidbody2D rb;

    private SpriteRenderer spriteRenderer;
   

    /// <summary>
    /// Velocity state that Vector3.SmoothDamp reads and writes through ref; it has to persist
    /// between calls for the airborne smoothing to carry on from step to step.
    /// </summary>
    private Vector3 m_Velocity = Vector3.zero;

    [Range(0f, 1f)]
    private float movementSmoothing;

    /// <summary>
    /// Jump limit, ground jump included; Jump stops air jumps once currentJumps equals it, and Move
    /// lets an air jump turn the character only when this is above 2.
    /// </summary>
    public int maxJumps;

    /// <summary>
    /// Jumps used so far: 0 on the ground, 1 after the ground jump or after leaving the ground
    /// without jumping, plus one for each air jump.
    /// </summary>
    private int currentJumps;

    private float jumpForce = 300f;

    public static bool isGrounded;

    public static bool airdodging = false;
    public static bool hitstun = false;

    /// <summary>
    /// Compared as the strings "Left" and "Right"; it starts as "Left" to match the flipX set in
    /// Awake, and Flip2 reads it.
    /// </summary>
    public static string directionFacing = "Left";

    /// <summary>
    /// Length of each downward ray. With rayDistance below as the side offset, a character at x = 2
    /// casts from x = 1.4, 2 and 2.6, each ray 0.63 long.
    /// </summary>
    private float distanceFromGround = 0.63f;
    private float rayDistance = 0.6f;


    private Vector2 playerPosition2D;
    private Vector2 leftRaycastPosition;
    private Vector2 rightRaycastPosition;

    public static float player2_x;
    public static float player2_y;

    /// <summary>
    /// Holds "Platform", "Ground", "Blastzone" or "None" after each FixedUpdate; Interactions2
    /// allows a drop-through only while it is "Platform".
    /// </summary>
    public static string hitInfo;

    /// <summary>
    /// Seconds that readyToJump stays true before a ground jump launches; this short delay lets
    /// Jump choose between a full jump and a short hop.
    /// </summary>
    private float jumpSquat = 0.05f;

    private bool readyToJump;

    /// <summary>
    /// Set when a ground jump has been started, and consumed by Jump on the first call after
    /// readyToJump clears.
    /// </summary>
    private bool jumpRequest;

    private bool airdodge;

    private Vector2 direction;

    private bool canAirdodge;

    /// <summary>
    /// Air dodge velocity, applied again on every step while dodging and reduced by AirdodgeWait
    /// until it reaches zero.
    /// </summary>
    private float xVelocity;
    private float yVelocity;

    /// <summary>
    /// Set when an air dodge ends; it blocks jumps and further dodges until Update sees the
    /// character grounded.
    /// </summary>
    private bool freeFall;

    /// <summary>
    /// Counts physics steps; Foxtrot and FailedFoxtrot reset it and wait for it to reach 20.
    /// </summary>
    private int frame;

    /// <summary>
    /// True while a turnaround still counts as a dash; once false, turning on the ground starts
    /// FailedFoxtrot instead.
    /// </summary>
    private bool foxtrot = true;

    public Sprite BlueSlimeIdle;
    public Sprite BlueSlimeWavedash;
    public Sprite BlueSlimeAttack;

    public GameObject attack;

    public AttackDetection2 detector;

    private bool canAttack = true;

    /// <summary>
    /// Latch that lets detector.doCoroutine run only once per blast-zone contact; landing on ground
    /// or a platform clears it.
    /// </summary>
    private bool blastzoneDeath;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = BlueSlimeIdle;

        attack.SetActive(false);

        spriteRenderer.flipX = true;

        // This replaces any detector assigned in the Inspector with the component on this same
        // object.
        detector = GetComponent<AttackDetection2>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the air dodge and free fall reset can lag the physics step that set
        // isGrounded by up to a frame.
        if (isGrounded)
        {
            canAirdodge = true;
            freeFall = false;
        }
    }

    void FixedUpdate()
    {
        
        frame++;

        // Attack is polled here on every physics step, independently of PlayerMovement2, so it
        // keeps working during hitstun.
        Attack();

        player2_x = transform.position.x;
        player2_y = transform.position.y;

        // Only colliders on layers 8, 9 and 11 can stop the rays; the tag checks below then decide
        // which kind of surface was hit.
        int groundLayerMask = 1 << 8;
        int blastzoneLayerMask = 1 << 9;
        int platformLayerMask = 1 << 11;
        int layerMask = groundLayerMask | blastzoneLayerMask | platformLayerMask;


        playerPosition2D = new Vector2(transform.position.x, transform.position.y);
        leftRaycastPosition = new Vector2(transform.position.x - rayDistance, transform.position.y);
        rightRaycastPosition = new Vector2(transform.position.x + rayDistance, transform.position.y);

        Debug.DrawRay(transform.position, Vector3.down, Color.red, 1);
        Debug.DrawRay(leftRaycastPosition, Vector2.down, Color.green, 1);
        Debug.DrawRay(rightRaycastPosition, Vector2.down, Color.yellow, 1);

        RaycastHit2D leftHit = Physics2D.Raycast(leftRaycastPosition, Vector2.down, distanceFromGround, layerMask);
        RaycastHit2D middleHit = Physics2D.Raycast(playerPosition2D, Vector2.down, distanceFromGround, layerMask);
        RaycastHit2D rightHit = Physics2D.Raycast(rightRaycastPosition, Vector2.down, distanceFromGround, layerMask);

        // The branches have a fixed priority: a platform (only while Interactions2.touchPlatform
        // is true), then ground, then a blast zone or y below -9.5, then the dropping-through
        // case. For example, if the middle ray hits a Platform while touchPlatform is false and
        // the left ray hits Ground, the result is "Ground".
        if (leftHit.collider != null || middleHit.collider != null || rightHit.collider != null)
        {
            if ((HasTag(leftHit, "Platform") || HasTag(middleHit, "Platform") || HasTag(rightHit, "Platform")) && Interactions2.touchPlatform)
            {
                //always set hitInfo to platform if on it
                hitInfo = "Platform";
                blastzoneDeath = false;
            }
            else if (HasTag(leftHit, "Ground") || HasTag(middleHit, "Ground") || HasTag(rightHit, "Ground"))
            {
                hitInfo = "Ground";
                blastzoneDeath = false;
            }
            else if (HasTag(leftHit, "Blastzone") || HasTag(middleHit, "Blastzone") || HasTag(rightHit, "Blastzone") || transform.position.y < -9.5f)
            {
                // The y < -9.5 test is only reached when some ray has hit something on these
                // layers.
                if (!blastzoneDeath)
                {
                    blastzoneDeath = true;
                    hitInfo = "Blastzone";
                    Debug.Log("Blast");
                    detector.doCoroutine();
                }
            }
            else if (!Interactions2.touchPlatform)
            {
                // Only the platform being dropped through is under the rays: still airborne.
                isGrounded = false;
                hitInfo = "None";
                return;
            }
            // Any other hit sets grounded, including a blast zone.
            isGrounded = true;
            // Every hit that reaches this point counts as grounded, so jumps reset.
            movementSmoothing = .1f;
        }
        else
        {
            // No ray hit anything, so the character is airborne.
            isGrounded = false;
            hitInfo = "None";
            movementSmoothing = .1f;
        }

    }

    /// <summary>
    /// A missed ray has a null collider and gives false, which lets the callers OR the result over
    /// all three rays.
    /// </summary>
    private static bool HasTag(RaycastHit2D hit, string tag)
    {
        return hit.collider != null && hit.collider.gameObject.tag == tag;
    }

    /// <summary>
    /// Does nothing during an air dodge or hitstun. The jump argument comes from PlayerMovement2's
    /// single-frame press flag. On the ground the arrow keys set the velocity directly or run the
    /// turnaround logic; in the air the velocity eases toward move * 10. For example, with runSpeed
    /// 40 and a fixedDeltaTime of 0.02, full input gives move = 0.8 and a target of 8.
    /// </summary>
    public void Move(float move, bool jump)
    {
        if (!airdodging && !hitstun)
        {
            if (maxJumps > 2)
            {
                if (isGrounded)
                {
                    if (Input.GetAxis("Horizontal2") > 0)
                    {
                        spriteRenderer.flipX = false;
                    }
                    else if (Input.GetAxis("Horizontal2") < 0)
                    {
                        spriteRenderer.flipX = true;
                    }
                }
                else if (jump && currentJumps != maxJumps)
                {
                    if (directionFacing == "Right")
                    {
                        if (Input.GetAxis("Horizontal2") < 0)
                        {
                            directionFacing = "Left";
                            spriteRenderer.flipX = true;
                        }
                    }
                    else if (directionFacing == "Left")
                    {
                        if (Input.GetAxis("Horizontal2") > 0)
                        {
                            directionFacing = "Right";
                            spriteRenderer.flipX = false;
                        }
                    }
                }
            }
            else
            {
                if (Input.GetAxis("Horizontal2") > 0 && isGrounded)
                {
                    spriteRenderer.flipX = false;
                }
                else if (Input.GetAxis("Horizontal2") < 0 && isGrounded)
                {
                    spriteRenderer.flipX = true;
                }
            }

            if (isGrounded)
            {
                // A key pressed from a standstill opens a fresh turnaround window by restarting
                // Foxtrot, which resets frame.
                if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
                {
                    if (rb.velocity.x == 0)
                    {
                        StartCoroutine(Foxtrot());
                    }
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    // Pressing right while facing left is a turnaround. Inside the window it only
                    // restarts Foxtrot, so no run velocity is set on this step. Outside the window
                    // it starts the hitstun slide in FailedFoxtrot.
                    if (directionFacing == "Left")
                    {
                        if (foxtrot)
                        {
                            StartCoroutine(Foxtrot());
                        }
                        else
                        {
                            hitstun = true;
                            StartCoroutine(FailedFoxtrot());
                        }
                    }
                    else
                    {
                        rb.velocity = new Vector2(8, rb.velocity.y);
                    }

                    // directionFacing is updated after the check, so only the first step of a
                    // reversed press counts as a turnaround.
                    directionFacing = "Right";
                }
                else if (Input.GetKey(KeyCode.LeftArrow))
                {
                    if (directionFacing == "Right")
                    {
                        if (foxtrot)
                        {
                            StartCoroutine(Foxtrot());
                        }
                        else
                        {
                            hitstun = true;
                            StartCoroutine(FailedFoxtrot());
                        }
                    }
                    else
                    {
                        rb.velocity = new Vector2(-8, rb.velocity.y);
                    }

                    directionFacing = "Left";
                }

                // Stopping completely re-arms the turnaround window for the next press.
                if (rb.velocity.x == 0)
                {
                    foxtrot = true;
                }
            }
            else
            {
                // Move the character by finding the target velocity
                Vector2 targetVelocity = new Vector2(move * 10f, rb.velocity.y);
                // And then smoothing it out and applying it to the character
                rb.velocity = Vector3.SmoothDamp(rb.velocity, targetVelocity, ref m_Velocity, movementSmoothing);
                foxtrot = true;
            }
        }
    }

    /// <summary>
    /// The first press on the ground starts ShortHop and sets jumpRequest. While readyToJump is
    /// true, the first block runs again on each step and starts another ShortHop; the earliest one
    /// to finish clears the flag. On the next call the launch uses 10 if the key is still held, or
    /// 6.5 otherwise, so a press released within 0.05 s gives a short hop.
    /// </summary>
    public void Jump(bool jumpOneFrame, bool jump)
    {
        if ((!freeFall && jumpOneFrame) || readyToJump)
        {
            if (isGrounded)
            {
                StartCoroutine(ShortHop(jumpSquat));
                jumpRequest = true;
            }
            else if (currentJumps != maxJumps)
            {
                currentJumps++;

                // Vertical speed is zeroed first, so an air jump always rises at 7 whatever the
                // current fall speed.
                rb.velocity = new Vector2(rb.velocity.x, 0);

                rb.velocity = new Vector2(rb.velocity.x, 7f);
            }
        }

        if (jumpRequest && !readyToJump)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0);

            if (jump)
            {
                rb.velocity = new Vector2(rb.velocity.x, 10f);
            }
            else
            {
                rb.velocity = new Vector2(rb.velocity.x, 6.5f);
            }
            currentJumps = 1;
            jumpRequest = false;
        }
        

        // The check for 1 keeps the ground jump counted on the launch step, when the character is
        // still grounded.
        if (isGrounded && currentJumps != 1)
        {
            currentJumps = 0;
        }

        //if only air jumps are left, ground jump cannot be preformed once slimelet leaves the ground

        if (!isGrounded && currentJumps == 0)
        {
            currentJumps = 1;
        }
    }

    /// <summary>
    /// Later key checks override earlier ones, so right beats left and down beats up. Straight
    /// dodges move at 10 on their axis and diagonal ones at 8 on each, so up plus right gives (8,
    /// 8). With no key held the direction is (0, 0), and the dodge stays in place.
    /// </summary>
    public void Airdodge(bool airdodge)
    {
        if (airdodge && !airdodging && canAirdodge && !isGrounded && !freeFall)
        {
            direction = new Vector2(0f, 0f);

            if (Input.GetKey(KeyCode.UpArrow))
            {
                direction.y = 1f;

            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                direction.x = -1f;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                direction.y = -1f;
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                direction.x = 1f;
            }

            rb.velocity = new Vector2(0f, 0f);

            //slow down diagonal airdodges

            if(direction.x != 0 && direction.y != 0)
            {
                xVelocity = direction.x * 8f;
                yVelocity = direction.y * 8f;
            }
            else
            {
                xVelocity = direction.x * 10f;
                yVelocity = direction.y * 10f;
            }


            StartCoroutine(Airdodge());
        }

        // AirdodgeWait starts on every step while the dodge lasts, and each one takes 0.5 off
        // every moving axis after 0.1 s. Because 10 and 8 are multiples of 0.5, the speeds reach
        // exactly 0, which is the condition the Airdodge coroutine waits for.
        if (airdodging && !isGrounded)
        {
            rb.velocity = new Vector2(xVelocity, yVelocity);

            StartCoroutine(AirdodgeWait());
        }
    }

    /// <summary>
    /// Keypad9 shows the hitbox for 0.1 s, and canAttack blocks another attack for 0.7 s.
    /// </summary>
    public void Attack()
    {
        if (Input.GetKey(KeyCode.Keypad9) && canAttack)
        {
            StartCoroutine(AttackWait());
            StartCoroutine(AttackCooldown());
        }
    }

    IEnumerator AttackWait()
    {
        spriteRenderer.sprite = BlueSlimeAttack;
        // hitstun also stops PlayerMovement2 from calling Move and Jump while the hitbox is out.
        hitstun = true;
        attack.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        attack.SetActive(false);
        spriteRenderer.sprite = BlueSlimeIdle;
        hitstun = false;
    }

    IEnumerator AttackCooldown()
    {
        canAttack = false;
        yield return new WaitForSeconds(0.7f);
        canAttack = true;
    }

    IEnumerator ShortHop(float jumpSquat)
    {
        readyToJump = true;
        yield return new WaitForSeconds(jumpSquat);
        readyToJump = false;
    }

    /// <summary>
    /// Waits until the character lands or the dodge speed has decayed to zero. In the air it adds
    /// 0.55 s of recovery for a neutral dodge, or 0.15 s for a directional one. On landing it turns
    /// the dodge into a wavedash: horizontal speed becomes ±13 in the dodge direction and hitstun
    /// holds until Wavedash releases it.
    /// </summary>
    IEnumerator Airdodge()
    {
        airdodging = true;

        yield return new WaitUntil(() => isGrounded || (xVelocity == 0f && yVelocity == 0f));

        if (!isGrounded)
        {
            if(direction == new Vector2(0f, 0f))
            {
                yield return new WaitForSeconds(0.55f);
            }
            else
            {
                yield return new WaitForSeconds(0.15f);

            }
        }

        //if they hit the ground
        else
        {
            // Clearing airdodging at once stops Airdodge(bool) from reapplying the dodge velocity,
            // so the ±13 set below is what remains.
            airdodging = false;

            hitstun = true;

            if (direction.x == 1)
            {
                rb.velocity = new Vector2(0, 0);

                rb.velocity = new Vector2(13, rb.velocity.y);
            }
            else if(direction.x == -1)
            {
                rb.velocity = new Vector2(0, 0);

                rb.velocity = new Vector2(-13, rb.velocity.y);
            }

            StartCoroutine(Wavedash());
        }

        // These are set even after a landing; Update clears them again while the character stays
        // grounded.
        canAirdodge = false;

        airdodging = false;

        freeFall = true;

        //can airdodge again once landed
    }

    IEnumerator AirdodgeWait()
    {
        yield return new WaitForSeconds(0.1f);

        if(direction.x != 0 && xVelocity != 0)
        {
            // Each call removes half a unit in the dodge direction, so 10 falls to 9.5, then 9,
            // and so on toward 0.
            xVelocity = xVelocity - (direction.x / 2);
        }
        if (direction.y != 0 && yVelocity != 0)
        {
            yVelocity = yVelocity - (direction.y / 2);
        }

        if (isGrounded)
        {
            airdodging = false;
        }

        //hits grounded, airdodging reset
    }

    IEnumerator Wavedash()
    {
        spriteRenderer.sprite = BlueSlimeWavedash;

        yield return new WaitForSeconds(0.08f);
        spriteRenderer.sprite = BlueSlimeIdle;
        StartCoroutine(Foxtrot());
        // hitstun stays on after the slide sprite until a new press of an arrow key or Keypad0.
        yield return new WaitUntil(() => Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.Keypad0));

        hitstun = false;
    }

    /// <summary>
    /// Opens a 20-step window, about 0.4 s at a fixedDeltaTime of 0.02. Every running copy waits on
    /// the same frame counter, so a restart extends all of them.
    /// </summary>
    IEnumerator Foxtrot()
    {
        frame = 0;

        foxtrot = true;

        yield return new WaitUntil(() => frame >= 20);
        foxtrot = false;
    }

    /// <summary>
    /// Runs before Move updates directionFacing, so the character keeps sliding at 10 the way it
    /// was facing while the sprite turns. hitstun lasts until 20 steps pass or the character leaves
    /// the ground, and then a new turnaround window opens.
    /// </summary>
    IEnumerator FailedFoxtrot()
    {
        rb.velocity = new Vector2(0, 0);
        rb.velocity = new Vector2(0, 0);

        if (directionFacing == "Right")
        {
            rb.velocity = new Vector2(10, rb.velocity.y);
            directionFacing = "Left";
            spriteRenderer.flipX = true;
        }
        else
        {
            rb.velocity = new Vector2(-10, rb.velocity.y);
            directionFacing = "Right";
            spriteRenderer.flipX = false;
        }

        frame = 0;

        yield return new WaitUntil(() => frame >= 20 || !isGrounded);
        hitstun = false;
        StartCoroutine(Foxtrot());
    }
}
