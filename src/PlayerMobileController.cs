/*
 * Holds swipe distance thresholds and measurements as fields; its FixedUpdate body is empty.
 */
using UnityEngine;

public class PlayerMobileController : MonoBehaviour
{

    public float minSwipeDistY;
    public float minSwipeDistX;

    private Vector2 startPos;



    public float swipeDistVertical;
    public float swipeDistHorizontal;

    void FixedUpdate()
    {
    }


}
