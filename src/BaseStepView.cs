/*
 * Switches the hero and enemy colliders of one platform: once Initialize subscribes it, a
 * broadcast naming this platformIndex turns on only the collider picked by the hero flag, while
 * the public bool overload sets both at once.
 */
using UnityEngine;

public class BaseStepView : MonoBehaviour
{
    public BoxCollider2D heroCollider2d;
    public BoxCollider2D enemyCollider2d;
    public int platformIndex;

    public void Initialize()
    {
        EventController.Instance().enableBaseStepColliderEvent.AddListener(EnablePlatformCollider);
    }

    void EnablePlatformCollider(int platform, bool hero)
    {
        if (platform == platformIndex)
        {
            if (hero)
            {
                heroCollider2d.enabled = true;
            }
            else
            {
                enemyCollider2d.enabled = true;
            }
        }
    }

    public void EnablePlatformCollider(bool enable)
    {
        heroCollider2d.enabled = enable;
        enemyCollider2d.enabled = enable;
    }

    void OnDestroy()
    {
        // Unsubscribes so a destroyed view no longer receives broadcasts.
        EventController.Instance().enableBaseStepColliderEvent.RemoveListener(EnablePlatformCollider);
    }
}
