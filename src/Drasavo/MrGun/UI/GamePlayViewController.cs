/*
 * Drives the in-game HUD: score and coin texts, a level progress slider, and a boss intro with a
 * health bar. Enabling the object resets the boss elements to hidden and fills the texts. It then
 * starts a coroutine that copies the shared coin count into its text every 0.2 seconds.
 * ShowBossView hides the level slider and chains fades and a move that end in EnableBossSlider,
 * which sets the flag that lets Update grow the boss bar to full. Later hit updates set the bar's
 * value directly.
 */
using UnityEngine;
using System.Collections;
using Drasavo.MrGun.Game;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using Drasavo.MrGun.Utils;

namespace Drasavo.MrGun.UI
{
    public class GamePlayViewController : MonoBehaviour
    {
        public Text coinsText;
        public Text scoreText;
        public Text levelText;
        public Text bossNameText;
        public Text levelCompletedText;
        public Slider bossHealthSlider;
        public Slider levelSlider;
        public Image bossIcon;
        public Image bosshealthBarBG;
        public Image heart;
        public GameObject levelAppearance;
        public GameObject bossAppearance;

        /// <summary>
        /// Set only once the boss bar background has finished fading in; Update clears it when the
        /// fill reaches the maximum.
        /// </summary>
        bool UpdateSlider = false;
        float sliderRefillSpeed = 40f;
        float bossIconFadeIntime = 0.2f;
        float bossIconMobveUptime = 0.2f;

        float bossIconMobveUpDelay = 0.2f;

        Coroutine updateCoins;

       /// <summary>
       /// GamePlayController sets this before enabling the object, because Open reads it as the
       /// level slider's maximum.
       /// </summary>
       [HideInInspector]
        public int enemiesAtLevel;

        void OnEnable()
        {
            this.Open();
        }

        /// <summary>
        /// Resets the boss UI before filling in text, so a view reopened after a boss fight starts
        /// hidden again, with the level slider shown.
        /// </summary>
        void Open()
        {
            CloseUI();
            levelSlider.gameObject.SetActive(true);
            levelSlider.maxValue = enemiesAtLevel;
            int id = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
            bossNameText.text = GameController.SharedInstance.gameMetadata.GetEnemyData(id).Name;
            scoreText.text = GameState.SharedInstance.Score.ToString();
            // A handle left from an earlier opening is stopped before a new coroutine starts, so
            // at most one is tracked.
            if (updateCoins != null)
            { StopCoroutine(updateCoins); }
            updateCoins = StartCoroutine("UpdateCoins");
        }
      
        public void ShowBossView(float hitPoints)
        {
            levelSlider.gameObject.SetActive(false);
            bossHealthSlider.maxValue = hitPoints;
            // Resetting to 0 makes the bar count up from empty each time a boss appears.
            sliderFillValue = 0;
            bossIcon.DOFade(1, bossIconFadeIntime).OnComplete(()=> {
                // The icon moves to local y 400 after a 0.2 second delay, once its 0.2 second fade
                // ends. Adding the 0.2 second fades in EnableBossSlider, the fill starts about 0.6
                // seconds after this call.
                bossIcon.transform.DOLocalMoveY(400, bossIconMobveUptime).SetDelay(bossIconMobveUpDelay).OnComplete(EnableBossSlider);
            });
            
        }

        public void LevelCompleted()
        {
            // Starting at zero scale lets the bounce ease grow the text to full size over half a
            // second while it fades in.
            levelCompletedText.transform.localScale = Vector3.zero;
            levelCompletedText.gameObject.SetActive(true);
            levelCompletedText.transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
            levelCompletedText.DOFade(1, 0.4f);

        }

        public void UpdateLevelSliderValue(int val)
        {
            levelSlider.value = val;
        }

        public void UpdateBossHealthSliderValue(float val)
        {
            // Written directly. While Update is still filling, the next frame overwrites this with
            // the fill value.
            bossHealthSlider.value = val;
        }

        public void EnableBossSlider()
        {
            heart.DOFade(1, bossIconMobveUpDelay);
            bossNameText.DOFade(1, bossIconMobveUpDelay);
            bosshealthBarBG.DOFade(1, bossIconMobveUpDelay).OnComplete(()=> {
                UpdateSlider = true;
            });
        }

        float sliderFillValue;

        /// <summary>
        /// Fills the boss bar from sliderFillValue at 40 units per second up to maxValue; with 200
        /// hit points the fill takes about 5 seconds.
        /// </summary>
        void Update()
        {
            if (UpdateSlider)
            {
                sliderFillValue += (Time.deltaTime * sliderRefillSpeed);
                // The last step can pass maxValue; the slider clamps the value it receives, and
                // clearing the flag stops the filling.
                if (sliderFillValue >= bossHealthSlider.maxValue)
                {
                    UpdateSlider = false;
                }
                bossHealthSlider.value = sliderFillValue;
            }
        }

        public void CloseUI()
        {
            // Every boss element goes to zero alpha so the DOFade calls in ShowBossView and
            // EnableBossSlider can fade it in. The background keeps its 200/255 grey, and the icon
            // returns to its start below the y 400 it is moved to.
            bossIcon.color = new Color(1, 1, 1, 0);
            heart.color = new Color(1, 1, 1, 0);
            bossNameText.color = new Color(1, 1, 1, 0);
            bosshealthBarBG.color = new Color(200.0f / 255,200.0f / 255,200.0f / 255, 0);
            bossIcon.transform.localPosition = new Vector3(-140, 250, 0);
        }

        public void CloseView()
        {
            this.gameObject.SetActive(false);
        }

        public void UpdateScore()
        {
            scoreText.text = GameState.SharedInstance.Score.ToString();
        }


        public IEnumerator UpdateCoins()
        {
            while (true)
            {
                // Polling shows coin changes made anywhere within 0.2 seconds; the loop ends only
                // when the coroutine is stopped.
                coinsText.text = GameState.SharedInstance.Coins.ToString();
                yield return new WaitForSeconds(0.2f);

            }
           
        }

    }
}
