/*
 * Sweeps an aim angle back and forth between 5 and 60 degrees, turning both this object and the
 * gun's "Glock" region attachment to match, and exposes the angle to the bullets. Show must run
 * before Update, because it looks up the attachment that Update and DisableRotation write to.
 * DisableRotation resets the angle and deactivates the object, which stops the sweep.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class AimController : MonoBehaviour
{
    public SkeletonAnimation gun;
    private RegionAttachment attachment;
    public float angle;
    public SpriteRenderer laser;
    private float speed = 55;
    private float maxRotation = 60;
    private float minRotation = 5f;
    /// <summary>
    /// Either 1 or -1, and Update flips the sign at each end of the sweep.
    /// </summary>
    public float direction = 1;

    public void Show()
    {
        angle = minRotation;
        transform.localEulerAngles = new Vector3(0, 0, angle);
        Slot slot = gun.skeleton.FindSlot("Glock");
        attachment = (RegionAttachment)slot.Attachment;
        laser.enabled = true;
        gameObject.SetActive(true);
        attachment.UpdateOffset();
    }

    public float GetBulletAngle()
    {
        return angle;
    }

    public void Hide()
    {
        laser.enabled = false;
    }

    public void DisableRotation()
    {
        angle = minRotation;
        transform.localEulerAngles = new Vector3(0, 0, angle);
        attachment.Rotation = angle;
        attachment.UpdateOffset();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // At 55 degrees per second, a 0.02-second frame moves the angle by 1.1 degrees.
        angle += Time.deltaTime * speed * direction;
        if (angle >= maxRotation && direction == 1 || angle <= minRotation && direction == -1)
        {
            direction = direction * -1;
        }
        // An overshoot such as 60.8 is held at 60, and the flip above has already reversed the
        // direction for the next frame.
        angle = Mathf.Clamp(angle, minRotation, maxRotation);
        transform.localEulerAngles = new Vector3(0, 0, angle);
        attachment.Rotation = angle;
        // UpdateOffset recomputes the attachment's geometry so that the new rotation shows.
        attachment.UpdateOffset();
    }
}
