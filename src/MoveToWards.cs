using System.Collections;
using UnityEngine;

/// <summary>
/// Flies its object to a point in a set time, then removes it.
/// </summary>
public class MoveToWards : MonoBehaviour
{
	public IEnumerator MoveToPosition(Vector3 target, float duration)
	{
		Vector3 start = transform.position;
		float elapsed = 0;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			transform.position = Vector3.Lerp(start, target, Mathf.Min(elapsed / duration, 1f));
			yield return null;
		}
		Destroy(gameObject);
	}
}
