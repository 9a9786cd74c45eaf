/*
 * Drives player one's slime: ground checks with three downward raycasts, running with turnarounds,
 * short and full hops, air jumps, directional airdodges that become a wavedash on landing, and a
 * timed attack hitbox. PlayerMovement calls Move, Jump and Airdodge each physics step and Attack
 * from Update, and skips Move and Jump while hitstun is set. FixedUpdate publishes position and
 * ground state through static fields read by CameraFollow, Interactions and PlayerMovement. Most
 * states are bools that coroutines set and clear after timed waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterControl : MonoBehaviour
{
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;
    private Vector3 m_Velocity = Vector3.zero;
    private float movementSmoothing;
    private float jumpForce = 300f;

    /// <summary>
    /// The ground jump sets currentJumps to 1 and each air jump adds one until it equals maxJumps,
    /// so 2 gives one air jump; above 2, Move also allows turning in the air.
    /// </summary>
    public int maxJumps;
    private int currentJumps;

    /// <summary>
    /// Static, so it is shared by every instance of this class.
    /// </summary>
    public static bool isGrounded;
    /// <summary>
    /// The three rays start at the centre and 0.6 to each side and reach 0.63 down.
    /// </summary>
    private float distanceFromGround = 0.63f;
    private float rayDistance = 0.6f;
    /// <summary>
    /// Length of ShortHop's squat, after which Jump picks the hop height.
    /// </summary>
    float jumpSquat = 0.05f;
    public static string directionFacing = "Right";
    
    Vector2 playerPosition2D;
    Vector2 leftRaycastPosition;
    Vector2 rightRaycastPosition;

    public static float player1_x;
    public static float player1_y;
    public static string hitInfo;

    bool readyToJump;     
    bool jumpRequest;
    bool airdodge;
    public static bool airdodging = false;
    bool foxtrot = true;
    public static bool hitstun = false;
    Vector2 direction;
    bool canAirdodge;
    float xVelocity;
    float yVelocity;
    bool freeFall;
    int frame;
    bool canAttack = true;

    public Sprite GreenSlimeIdle;
    public Sprite GreenSlimeWavedash;
    public Sprite GreenSlimeAttack;
    public GameObject attack;
    public AttackDetection1 detector;

    bool blastzoneDeath;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = GreenSlimeIdle;
        attack.SetActive(false);
        detector = GetComponent<AttackDetection1>();
    }

    // Update is called once per frame
    void Update()
    {
        // Landing restores the airdodge and ends free fall, including the free fall that Airdodge
        // sets on a wavedash.
        if (isGrounded) {
            canAirdodge = true;
            freeFall = false;
        }
    }

    /// <summary>
    /// Returns false when the ray hit nothing.
    /// </summary>
    private static bool HasTag(RaycastHit2D hit, string tag) {
        return hit.collider != null && hit.collider.gameObject.tag == tag;
    }

    private void FixedUpdate() {
        // Counts physics steps; Foxtrot and FailedFoxtrot zero it and wait for 20, which is 0.4 s
        // at the default 0.02 s step.
        frame++;
        player1_x = transform.position.x;
        player1_y = transform.position.y;

        // Layers 8, 9 and 11 are ground, blastzone and platforms; anything else is ignored by the
        // ground rays.
        int groundLayerMask = 1 << 8;
        int blastzoneLayerMask = 1 << 9;
        int platformLayerMask = 1 << 11;

        int layerMask = groundLayerMask | blastzoneLayerMask | platformLayerMask;

        playerPosition2D = new Vector2(transform.position.x, transform.position.y );
        leftRaycastPosition = new Vector2(transform.position.x - rayDistance, transform.position.y);
        rightRaycastPosition = new Vector2(transform.position.x + rayDistance, transform.position.y);

        Debug.DrawRay(transform.position, Vector3.down, Color.red, 1f);
        Debug.DrawRay(leftRaycastPosition, Vector2.down, Color.green, 1f);
        Debug.DrawRay(rightRaycastPosition, Vector2.down, Color.yellow, 1f);

        RaycastHit2D leftHit = Physics2D.Raycast(leftRaycastPosition, Vector2.down, distanceFromGround, layerMask);
        RaycastHit2D middleHit = Physics2D.Raycast(playerPosition2D, Vector2.down, distanceFromGround, layerMask);
        RaycastHit2D rightHit = Physics2D.Raycast(rightRaycastPosition, Vector2.down, distanceFromGround, layerMask);
        // Platform takes priority over ground, and ground over blastzone; the platform branch
        // needs touchPlatform, so while dropping through, a ray on ground still grounds the
        // player.
        if (leftHit.collider != null || middleHit.collider != null || rightHit.collider != null) {
            if ((HasTag(leftHit, "Platform") || HasTag(middleHit, "Platform") || HasTag(rightHit, "Platform")) && Interactions.touchPlatform) {
                hitInfo = "Platform";
                blastzoneDeath = false;
            } else if (HasTag(leftHit, "Ground") || HasTag(middleHit, "Ground") || HasTag(rightHit, "Ground")) {
                hitInfo = "Ground";
                blastzoneDeath = false;
            } else if (HasTag(leftHit, "Blastzone") || HasTag(middleHit, "Blastzone") || HasTag(rightHit, "Blastzone")) {
                // Latch: staying on the blastzone for many steps calls doCoroutine only once, and
                // the next platform or ground hit clears it.
                if (blastzoneDeath == false) {
                    blastzoneDeath = true;
                    hitInfo = "Blastzone";
                    Debug.Log("Blast");
                    detector.doCoroutine();
                }
            } else if (!Interactions.touchPlatform) {
                // Only the platform being dropped through is under the rays: still airborne.
                isGrounded = false;
                hitInfo = "None";
                return;
            }
            // Any other hit on these layers, including the blastzone, sets grounded.
            isGrounded = true;
            movementSmoothing = .1f;
        } else {
            isGrounded = false;
            hitInfo = "None";
            movementSmoothing = .1f;
        }
    }

    public void Move(float move, bool jump) {
        if (airdodging == false && hitstun == false) {
            // With more than two jumps, the facing can change in the air, but only on the step a
            // jump is pressed and while air jumps remain.
            if (maxJumps > 2) {
                if (isGrounded) {
                    if (Input.GetAxis("Horizontal") > 0) {
                        spriteRenderer.flipX = false;
                    }
                    else if (Input.GetAxis("Horizontal") < 0) {
                        spriteRenderer.flipX = true;
                    }
                } else {
                    if (jump && currentJumps != maxJumps) { 
                        if (directionFacing == "Right" && Input.GetAxis("Horizontal") < 0) {
                                directionFacing = "Left";
                                spriteRenderer.flipX = true;
                        } else if (directionFacing == "Left" && Input.GetAxis("Horizontal") > 0) {
                                directionFacing = "Right";
                                spriteRenderer.flipX = false;
                        }
                    }
                }
            } else {
                if (Input.GetAxis("Horizontal") > 0 && isGrounded) {
                    spriteRenderer.flipX = false;
                }
                else if (Input.GetAxis("Horizontal") < 0 && isGrounded) {
                    spriteRenderer.flipX = true;
                }
            }

            if (isGrounded) {
                // Starting to move from a standstill opens the 20-step window in which a
                // turnaround is instant.
                if (Input.GetKey(KeyCode.D) ||
                    Input.GetKey(KeyCode.A)) {
                    if (rb.velocity.x == 0) {
                        StartCoroutine(Foxtrot());
                    }
                }

                // Pressing against the facing turns instantly while the window is open; otherwise
                // FailedFoxtrot skids under hitstun. The run speed of 8 applies from the next
                // step, once facing matches.
                if (Input.GetKey(KeyCode.D)) {
                    if (directionFacing == "Left") {
                        if (foxtrot) {
                            StartCoroutine(Foxtrot());
                        } else {
                            hitstun = true;
                            StartCoroutine(FailedFoxtrot());
                        }
                    } else {
                        rb.velocity = new Vector2(8, rb.velocity.y);
                    }
                    directionFacing = "Right";
                } else if (Input.GetKey(KeyCode.A)) {
                    if (directionFacing == "Right") {
                        if (foxtrot) {
                            StartCoroutine(Foxtrot());
                        } else {
                            hitstun = true;
                            StartCoroutine(FailedFoxtrot());
                        }
                    } else {
                        rb.velocity = new Vector2(-8, rb.velocity.y);
                    }
                    directionFacing = "Left";
                }

                if (rb.velocity.x == 0) {
                    foxtrot = true;
                }
            } else {
                // move is horizontal input × runSpeed × fixedDeltaTime, so full input at 40 and
                // 0.02 s gives 0.8 and a target of 8 units/s.
                Vector2 targetVelocity = new Vector2(move * 10f, rb.velocity.y);
                rb.velocity = Vector3.SmoothDamp(rb.velocity, targetVelocity, ref m_Velocity, movementSmoothing);
                foxtrot = true;
            }
        }
    }

    public void Jump(bool jumpOneFrame, bool jump) {
        // Reads as (!freeFall && jumpOneFrame) || readyToJump, so free fall blocks new presses but
        // not a squat already under way.
        if ((!freeFall && jumpOneFrame || readyToJump)) {
            if (isGrounded) {
                StartCoroutine(ShortHop(jumpSquat));
                jumpRequest = true;
            }
            else {
                if (currentJumps != maxJumps) {
                    currentJumps++;
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                    rb.velocity = new Vector2(rb.velocity.x, 7f);
                }
            }
        }
        // This runs on the first step after the squat ends: space still held gives 10 (full hop),
        // released gives 6.5 (short hop).
        if (jumpRequest && !readyToJump) {
            rb.velocity = new Vector2(rb.velocity.x, 0);
            if (jump) {
                rb.velocity = new Vector2(rb.velocity.x, 10f);
            } else {
                rb.velocity = new Vector2(rb.velocity.x, 6.5f);
            }
            currentJumps = 1;
            jumpRequest = false;
        }
        // A count of 1 is kept while grounded, so the launch step, when the rays may still touch
        // ground, does not lose it.
        if (isGrounded && currentJumps != 1) {
            currentJumps = 0;
        }
        // Walking off a ledge counts as the first jump, leaving maxJumps - 1 air jumps.
        if (!isGrounded && currentJumps == 0) {
            currentJumps = 1;
        }
    }

    public void Airdodge(bool airdodge) {
        // One airdodge per airtime, since canAirdodge is restored only by landing in Update.
        if (airdodge && !airdodging && canAirdodge && !isGrounded && !freeFall) {
            direction = new Vector2(0, 0);
            // Later keys win: S overrides W and D overrides A.
            if (Input.GetKey(KeyCode.W)) {
                direction.y = 1;
            } if (Input.GetKey(KeyCode.A)) {
                direction.x = -1;
            } if (Input.GetKey(KeyCode.S)) {
                direction.y = -1;
            } if (Input.GetKey(KeyCode.D)) {
                direction.x = 1;
            }

            rb.velocity = new Vector2(0, 0);
            
            // Diagonals use 8 per axis, about 11.3 in total, against 10 straight.
            if (direction.x != 0 && direction.y != 0) {
                xVelocity = direction.x * 8f;
                yVelocity = direction.y * 8f;
            } else {
                xVelocity = direction.x * 10f;
                yVelocity = direction.y * 10f;
            }
            StartCoroutine(Airdodge());
        }
        // The dodge velocity is reapplied every step, and each step starts an AirdodgeWait, so
        // after 0.1 s the speed falls by 0.5 per step: 10 reaches exactly 0 after 20 cuts.
        if (airdodging && !isGrounded) {
            rb.velocity = new Vector2(xVelocity, yVelocity);
            StartCoroutine(AirdodgeWait());
        }
    }

    public void Attack() {
        if (canAttack) {
            StartCoroutine(AttackWait());
            StartCoroutine(AttackCooldown());
        }
    }

    /// <summary>
    /// The hitbox is live for 0.1 s under hitstun, so the player cannot move while attacking.
    /// </summary>
    IEnumerator AttackWait() {
        spriteRenderer.sprite = GreenSlimeAttack;
        hitstun = true;
        attack.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.sprite = GreenSlimeIdle;
        hitstun = false;
        attack.SetActive(false);
    }

    IEnumerator AttackCooldown() {
        canAttack = false;
        yield return new WaitForSeconds(0.7f);
        canAttack = true;
    }

    IEnumerator ShortHop(float jumpSquat) {
        readyToJump = true;

        yield return new WaitForSeconds(jumpSquat);
        readyToJump = false;
    }

    /// <summary>
    /// Waits for landing or for both speeds to decay to zero, which is at once for a neutral dodge.
    /// If still airborne, it holds the dodge 0.55 s after a neutral dodge or 0.15 s after a
    /// directional one and ends in free fall. A landing starts a 13-unit wavedash slide under
    /// hitstun.
    /// </summary>
    IEnumerator Airdodge() {
        airdodging = true;
        yield return new WaitUntil(() =>isGrounded || (xVelocity == 0 && yVelocity == 0));
        if (!isGrounded) {
            if (direction == new Vector2(0, 0)) {
                yield return new WaitForSeconds(0.55f);
            } else {
                yield return new WaitForSeconds(0.15f);
            }
        } else {
            airdodging = false;
            hitstun = true;
            if (direction.x == 1) {
                rb.velocity = new Vector2(0, 0);
                rb.velocity = new Vector2(13, rb.velocity.y);
            } else if (direction.x == -1) {
                rb.velocity = new Vector2(0, 0);
                rb.velocity = new Vector2(-13, rb.velocity.y);
            }
            StartCoroutine(Wavedash());
        }
        // On landing, the free fall set here is cleared again by Update because isGrounded is
        // true.
        canAirdodge = false;
        airdodging = false;
        freeFall = true;
    }

    /// <summary>
    /// The half-unit cut runs only while speed remains on that axis, which stops it at exactly
    /// zero.
    /// </summary>
    IEnumerator AirdodgeWait() {
        yield return new WaitForSeconds(0.1f);

        if (direction.x != 0 && xVelocity != 0) {
            xVelocity -= direction.x/2;
        }
        if (direction.y != 0 && yVelocity != 0) {
            yVelocity -= direction.y/2;
        }
        if (isGrounded) {
            airdodging = false;
        }
    }

    /// <summary>
    /// Hitstun stays on after the sprite change until D, A or space is pressed down, so Move and
    /// Jump stay off while the wavedash slides.
    /// </summary>
    IEnumerator Wavedash() {
        spriteRenderer.sprite = GreenSlimeWavedash;
        yield return new WaitForSeconds(0.08f);
        spriteRenderer.sprite = GreenSlimeIdle;
        StartCoroutine(Foxtrot());

        yield return new WaitUntil(() =>Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown("space"));
        hitstun = false;
    }

    /// <summary>
    /// frame is shared, so starting another Foxtrot or FailedFoxtrot also delays any that is
    /// already waiting.
    /// </summary>
    IEnumerator Foxtrot() {
        frame = 0;
        foxtrot = true;
        yield return new WaitUntil(() =>frame >= 20);
        foxtrot = false;
    }

    /// <summary>
    /// Called under hitstun; it pushes 10 along the old facing, flips the facing, and lifts hitstun
    /// after 20 steps or on leaving the ground.
    /// </summary>
    IEnumerator FailedFoxtrot() {
        rb.velocity = new Vector2(0, 0);
        rb.velocity = new Vector2(0, 0);
        if (directionFacing == "Right") {
            rb.velocity = new Vector2(10, rb.velocity.y);
            directionFacing = "Left";
            spriteRenderer.flipX = true;
        } else {
            rb.velocity = new Vector2(-10, rb.velocity.y);
            directionFacing = "Right";
            spriteRenderer.flipX = false;
        }
        frame = 0;
        yield return new WaitUntil(() =>frame >= 20 || !isGrounded);
        hitstun = false;
        StartCoroutine(Foxtrot());
    }
}
