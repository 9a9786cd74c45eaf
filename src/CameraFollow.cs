/*
 * Centres the camera between the two players and zooms out as they move apart. Update computes the
 * target from the static positions the two controllers publish, and FixedUpdate eases toward it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private float offset;
    private float average_x;
    private float average_y;
    private Camera m_Orthographic;
    private Vector3 targetPos;
    private Vector3 velocity = Vector3.zero;

    void Awake()
    {
        m_Orthographic = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        average_x = (CharacterControl.player1_x + CharacterControl2.player2_x)/2f;
        average_y = (CharacterControl.player1_y + CharacterControl2.player2_y)/2f;
        offset = 1f + ((Mathf.Abs(CharacterControl.player1_x - CharacterControl2.player2_x) + Mathf.Abs(CharacterControl.player1_y - CharacterControl2.player2_y))/2);
        targetPos = new Vector3(average_x, average_y, -1);
    }

    private void FixedUpdate() {
        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, 0.1f);
        if (offset > 6) {
            // offset - offset/2 + 3 is offset/2 + 3: players 10 apart in x and 2 in y give offset
            // 7 and size 6.5, and at 6 both branches give 6, so the size never jumps.
            m_Orthographic.orthographicSize = offset - offset/2 + 3;
        } else {
            m_Orthographic.orthographicSize = 6;
        }
    }
}
