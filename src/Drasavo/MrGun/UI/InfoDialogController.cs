/*
 * Shows a modal message popup. Show sets the text, then fades in the backdrop and scales the panel
 * up from zero over 0.1s. Close reverses both and deactivates the object once the scale tween
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Drasavo.MrGun.UI
{
	public class InfoDialogController : MonoBehaviour {
		
		public Text desc;
		public Image fader;
		public Transform UITransform;
		float scaleDuration = 0.1f;

		public void Show(string description) {
			desc.text = description;
			// Resetting to zero makes every Show animate in, even if the dialog is already
			// visible.
			UITransform.localScale = Vector3.zero;
			gameObject.SetActive (true);

			fader.DOFade(0.78431374f, scaleDuration);
			UITransform.DOScale (Vector3.one, scaleDuration);
			SoundController.Instance.PalayUIOpenSound ();
		}

		public void Close() {
			fader.DOFade(0, scaleDuration);
			UITransform.DOScale (Vector3.zero, scaleDuration).OnComplete (() => gameObject.SetActive (false));
			SoundController.Instance.PalayUICloseSound ();
		}
	}
}
