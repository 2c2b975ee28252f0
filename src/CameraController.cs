/*
 * Follows the player upward only, keeping the starting vertical offset, with x fixed at 0 and z at
 * -10. LateUpdate runs after all Updates, so the camera tracks the frame's final position.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameViewController gameViewController;
    public GameObject player;
    private Vector3 offset;
    private Vector3 lastPosY;

    // Use this for initialization
     void Start()
    {

        player = gameViewController.player.gameObject;
        offset = transform.position - player.transform.position;
        lastPosY = transform.position;

    }

    void LateUpdate()
    {
        // A destroyed hero compares equal to null, so a respawned one is picked up here.
        if (player == null)
        {
            player = gameViewController.player.gameObject;
        }
        Vector3 pos = new Vector3(0,player.transform.position.y + offset.y, -10);
        pos = pos.y > lastPosY.y ? pos : lastPosY;
        transform.position = Vector3.Lerp(transform.position,
            pos, 2 * Time.deltaTime);

        lastPosY = pos;

    }
}
