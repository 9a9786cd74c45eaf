/*
 * Each frame sets this object's local position from CharacterControl's static facing; any value
 * but "Right" picks the second position.
 */
using UnityEngine;

public class Flip : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (CharacterControl.directionFacing == "Right") {
            transform.localPosition = new Vector2(69.6f, -10.46f);
        } else {
            transform.localPosition = new Vector2(49.6f, -10.46f);
        }
    }
}
