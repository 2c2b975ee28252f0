/*
 * Plain data holder for one pointer or touch sample; the constructor copies the given values and
 * starts lastPosition and totalMovement at zero and fingerId at 0 for callers to update.
 */
using UnityEngine;

public class MyInput
{
    public Vector2 totalMovement;
    public Vector2 deltaPosition;
    public Vector2 position;
    public Vector2 lastPosition;
    public float deltaTime;
    public TouchPhase phase;
    public int fingerId;

    public MyInput(Vector2 deltaPosition, float deltaTime, TouchPhase phase, Vector2 position)
    {
        this.deltaPosition = deltaPosition;
        this.deltaTime = deltaTime;
        this.phase = phase;
        this.position = position;
        lastPosition = Vector2.zero;
        fingerId = 0;
        totalMovement = Vector2.zero;
    }
}
