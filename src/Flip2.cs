/*
 * Sets this object's local x to 69.6 when CharacterControl2 faces "Right" and to 49 otherwise,
 * each frame, keeping local y.
 */
using UnityEngine;

public class Flip2 : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if(CharacterControl2.directionFacing == "Right")
        {
            transform.localPosition = new Vector2(69.6f, transform.localPosition.y);
        }
        else
        {
            transform.localPosition = new Vector2(49f, transform.localPosition.y);
        }
    }
}
