/*
 * Toggles a step's left, right and platform colliders together. Once Initialize subscribes it, a
 * broadcast naming this platformIndex enables all three, ignoring the hero flag, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

public class StepView : MonoBehaviour
{
	public BoxCollider2D leftCollider;
	public BoxCollider2D rightCollider;
    public BoxCollider2D platformCollider;
    public int platformIndex;

    public void Initialize()
    {
        EventController.Instance().enableStepColliderEvent.AddListener(EnablePlatformCollider);
    }

    public void EnablePlatformCollider(bool enable)
    {
        leftCollider.enabled = enable;
        rightCollider.enabled = enable;
        platformCollider.enabled = enable;
    }

    /// <summary>
    /// Only turns colliders on; turning them off goes through the bool overload.
    /// </summary>
    public void EnablePlatformCollider(int platform,bool hero)
    {
        if(platformIndex == platform)
        {
            EnablePlatformCollider(true);
        }
    }

    void OnDestroy()
    {
        EventController.Instance().enableStepColliderEvent.RemoveListener(EnablePlatformCollider);
    }
}
