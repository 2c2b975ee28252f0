/*
 * Plays the coin animations shown when a reward is granted. IAnimateCoins moves pooled coin icons
 * one by one from a start position to finalPos, 0.1s apart. Each arrival pulses finalPos, plays a
 * sound and can add one coin to GameState. AnimateReward works differently: it credits the whole
 * reward at once, launches a fixed number of instantiated coins towards finalPos, and counts the
 * main-menu coin label up in steps. All of these run as coroutines started on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Drasavo.MrGun.Utils;
using DG.Tweening;
using Drasavo.MrGun.Game;
using UnityEngine.UI;

public class CoinCollectorView : MonoBehaviour
{
    public Transform finalPos;
    public List<GameObject> icons;
    public Camera camera;

    /// <summary>
    /// Upper bound on the number of label steps in AnimateRewardCoroutine; a smaller reward uses
    /// one step per coin instead.
    /// </summary>
    int animateRewardIntervals = 5;
    float animateRewardWaitDuration = 0.2f;
    public GameObject animCoin;
    /// <summary>
    /// A fixed number of flying coins, whatever the size of the reward.
    /// </summary>
    int NumberOfCoinsToMove = 5;
    float moveCoinsDuration = 0.3f;
    float moveCoinsDelay = 0.1f;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void animateCoins(int coins, Vector3 initialPos) {
        StartCoroutine(IAnimateCoins(coins, initialPos));
    }

    public IEnumerator IAnimateCoins(int coins, Vector3 initialPos, bool addToGameState = true) {
		// Shifts the start relative to the main camera's height. For example, y 10 with the camera
		// at 8 gives 3.25.
		float initialPosY = initialPos.y - Camera.main.transform.position.y + 1.25f;
		Vector3 initialPosition = new Vector3(initialPos.x, initialPosY, initialPos.z);
		// Flight time grows with distance: 5 units takes 0.05s.
		float time = Vector3.Distance(initialPosition, finalPos.position) / 100;

		SoundController.Instance.PlayCoinsSpillSound (1);

		// Each coin uses icons[count], so coins must not exceed icons.Count. Only the first five
		// get a distinct offset.
		for(int count = 0; count < coins; count++) {

			float midPointX = finalPos.position.x + GetCoinOffset(count).x;
			float midPointY = finalPos.position.y - 2;

			if (initialPosition.x < 0) {
				midPointX-= 1;
			}

			// The offset adds onto the previous coin's position, so the x shifts run 0, +0.2, 0,
			// +0.4, 0 relative to the start.
			initialPosition = initialPosition + GetCoinOffset(count);

			GameObject coin = icons[count];
			coin.transform.position = initialPosition;
			coin.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

			List<Vector3> path = new List<Vector3>();
			path.Add(initialPosition);
			path.Add(finalPos.position);

			coin.SetActive(true);
			// The path has only two points, so the coin moves straight from start to finalPos.
			coin.transform.DOPath(path.ToArray(), time, PathType.CatmullRom, PathMode.Sidescroller2D, 10, null).OnComplete(() => {
					AnimateCoin();
					coin.SetActive(false);
					SoundController.Instance.PlayCoinsCollectionSound (0.6f);
					if (addToGameState) {
						// Coins are credited one per completed tween rather than up front, so the
						// total rises as the coins land.
						GameState.SharedInstance.Coins++;
					}
					
				});

			// Staggers the launches so the coins arrive one after another.
			yield return new WaitForSeconds(0.1f);
		}
    }

    void AnimateCoin()
    {
        // Pulses the target up to 1.2 and back over 0.4s for each coin that lands.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(finalPos.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f));
        mySequence.Append(finalPos.DOScale(new Vector3(1f, 1f, 1f), 0.2f));
		mySequence.Play ();
    }


    public void AnimateReward(int reward, Vector3 startingPos) {
        StartCoroutine(AnimateRewardCoroutine(reward, startingPos));
    }

    IEnumerator AnimateRewardCoroutine(int count, Vector3 animStartPos) {
        int interval = animateRewardIntervals;
        if(interval > count) {
            interval = count;
        }
        // The whole reward is saved at once, so leaving the screen cannot cut it short; the label
        // counts up in an integer split: a reward of 12 shows 2 per step over 5 steps, and the
        // remaining 2 after the loop.
        GameState.SharedInstance.AddCoins(count);
        int intervalReward = count / interval;
        int addedReward = 0;
        int i = 0;
        Text rewardText = GameViewController.Instance.viewController.mainMenuViewController.coinsText;

        // The coin flight runs in parallel with the label count-up below, not before it.
        StartCoroutine(MoveCoins(animStartPos, finalPos.transform.position));

        while (i < interval) {
            addedReward += intervalReward;
            i++;
            SoundController.Instance.PlayCoinsCollectionSound (0.6f);
            yield return new WaitForSeconds(animateRewardWaitDuration);
            // Coins already includes the reward, so the label shows the old total plus what has
            // been counted so far. With 100 old coins and a reward of 12, step one shows 102.
            rewardText.text =  (GameState.SharedInstance.Coins - count + addedReward).ToString();
        }
        // Snaps the label to the exact stored total, which covers the remainder from the integer
        // split.
        rewardText.text = GameState.SharedInstance.Coins.ToString();
    }

    IEnumerator MoveCoins(Vector3 animStartPos, Vector3 animTargetPos)
    {
        for(int i = 0; i < NumberOfCoinsToMove; i++)
        {
            // A new instance is made for each coin, parented under this view. The prefab must
            // carry a MoveToWards component.
            GameObject coin = Instantiate(animCoin) ;
            coin.transform.SetParent(transform);
            coin.transform.localScale = Vector3.one;
            coin.transform.position = new Vector3(animStartPos.x, animStartPos.y, animStartPos.z);
            MoveToWards coinMoveToWards = coin.GetComponent<MoveToWards>();
            StartCoroutine(coinMoveToWards.MoveToPosition(animTargetPos, moveCoinsDuration));
            yield return new WaitForSeconds(moveCoinsDelay);
        }
    }

	/// <summary>
	/// Gives small sideways offsets for the first five coins and zero for any later index.
	/// </summary>
	private Vector3 GetCoinOffset(int count) {
		switch (count) {
			case 0:
				return Vector3.zero;
			case 1:
				return Vector3.right * 0.2f;
			case 2:
				return Vector3.left * 0.2f;
			
			case 3:
				return Vector3.right * 0.4f;
			
			case 4:
				return Vector3.left * 0.4f;
			default:
				return Vector3.zero;
		}
	}
}
