/*
 * Builds a level as a vertical stack of platforms, each a base slab plus a staircase of steps on
 * alternating sides, and records the height of each platform and where the player stops on it.
 * LoadLevel resets the lists and builds ten platforms. UpdatePlatforms adds five more whenever the
 * player is within five of the last one. The side direction and the running Y carry from one call
 * to the next, so platforms must be created in index order. Colors follow the enemy at the current
 * level.
 */
using Drasavo.MrGun.Game;
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    public GameObject baseStepPrefab;
    public GameObject stepPrefab;
    private float platformPositionY = 0;
    private float platformPositionZ = 0;
    /// <summary>
    /// Index 0 holds the player's start at x = -1.5, and platform i adds entry i + 1, so this list
    /// runs one ahead of the platform lists.
    /// </summary>
    private List<float> platformStoppingPostions;
    private List<float> platformHeights;
    private List<BaseStepView> basePlatforms;
    private int direction = 1;
    private int enemyCount = 0;

    public void LoadLevel()
    {
        int level = GameState.SharedInstance.Level;
        Drasavo.MrGun.Data.LevelData levelData = GameController.SharedInstance.gameMetadata.GetLevelData(level);
        platformStoppingPostions = new List<float>();
        platformHeights = new List<float>();
        basePlatforms = new List<BaseStepView>();
        platformPositionY = -1;
        platformPositionZ = 0;
        // One more than the level's enemy count.
        enemyCount = levelData.EnemiesAtLevel + 1;
        float playerPosition = -1.5f;
        platformStoppingPostions.Add(playerPosition);
        // we load 10 platforms at the start, then 5 platforms at a time
        for (int i = 0; i < 10; i++)
        {
            CreatePlatform(i);
        }
    }

    public void UpdatePlatforms(int platformReached)
    {
        // With 10 platforms built, reaching platform 5 gives 10, which is not below the count, so
        // platforms 10 to 14 are added.
        int farthestPlatformLoaded = platformReached + 5;
        if (farthestPlatformLoaded >= basePlatforms.Count)
        {
            for (int i = 0; i < 5; i++)
            {
                int platformIndex = basePlatforms.Count;
                CreatePlatform(platformIndex);
            }
        }
    }

    private void CreatePlatform(int platformIndex)
    {
        GameObject baseStep = Instantiate(baseStepPrefab, transform);
        // The slab's centre goes half its height below the running Y, so its top sits at Y and Y
        // returns to its old value.
        platformPositionY -= baseStep.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2;
        baseStep.transform.localPosition = new Vector3(0, platformPositionY, platformPositionZ);
        baseStep.transform.SetParent(transform, true);
        platformPositionY += baseStep.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2;

        // set the base platform properties
        BaseStepView baseStepView = baseStep.GetComponent<BaseStepView>();
        // Only the first platform's base collider starts enabled; EnableBasePlatform turns on the
        // others.
        baseStepView.EnablePlatformCollider(platformIndex == 0);
        baseStepView.platformIndex = platformIndex;
        baseStepView.Initialize();
        basePlatforms.Add(baseStepView);
        // Stores the running Y, which is the top of the slab.
        platformHeights.Add(platformPositionY);
        platformPositionZ += 0.01f;
        SetPlatformColor(baseStep);

        // set the steps properties
        // also determine the position of the step, will be random
        int noOfSteps = GetStepsCount();
        float stepPositionX = GetStepOffset(noOfSteps);
        float platformStoppingPosition = 0;
        for (int stepCount = 0; stepCount < noOfSteps; stepCount++)
        {
            // find the platform height at each step
            GameObject step = Instantiate(stepPrefab, transform);
            float stepWidth = step.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            float stepHeight = step.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            // Each step overlaps the one below by 0.1, so with a step height of 0.4, Y rises 0.1
            // to the step's centre and then 0.2 more, 0.3 per step.
            platformPositionY += stepHeight / 2 - 0.1f;
            // Multiplying by the direction puts the stairs on the opposite side on each platform
            // in turn.
            step.transform.localPosition = new Vector3((stepWidth / 2 + stepPositionX) * direction, platformPositionY, platformPositionZ);

            platformPositionY += stepHeight / 2;

            // determine the x pos for the next step
            stepPositionX += 0.225f;
            platformPositionZ += 0.01f;
            platformStoppingPosition = stepPositionX;

            StepView stepView = step.GetComponent<StepView>();
            stepView.EnablePlatformCollider(false);
            stepView.platformIndex = platformIndex;
            stepView.Initialize();
            SetPlatformColor(step);
        }
        // The stop point is 0.2 past the offset after the last step, mirrored with the stairs; a
        // 0.5 start with 3 steps gives 0.5 + 3 × 0.225 + 0.2 = 1.375.
        platformStoppingPosition += 0.2f;
        platformStoppingPosition *= direction;
        platformStoppingPostions.Add(platformStoppingPosition);
        // Flips the side for the next platform, and Z restarts because depth ordering only matters
        // within one platform.
        direction *= -1;
        platformPositionZ = 0;
    }

    private int GetStepsCount()
    {
        int minCount = 2;
        // Levels repeat in blocks of ten, so level 1 gives 0 and level 10 gives 9.
        int level = (GameState.SharedInstance.Level - 1) % 10;
        // The integer Random.Range excludes its maximum: level 1 gives Range(2, 2), which returns
        // 2, and level 5 gives Range(2, 4), which returns 2 or 3.
        int maxCount = minCount + (int)Mathf.Ceil(level / 2f);
        return Random.Range(minCount, maxCount);
    }

    private float GetStepOffset(int steps)
    {
        float start = Random.Range(0.25f, 1f);
        // On a 1080-pixel-wide screen with 3 steps, end is 540 - 5 × 22.5 = 427.5, so the clamp
        // only changes the start when end falls below it.
        float end = Screen.width / 2f - (steps + 2) * 0.225f * 100;
        start = Mathf.Clamp(start, 0, end);
        return start;
    }

    public float GetPlatformStoppingPosition(int platform)
    {
        return platformStoppingPostions[platform];
    }

    public float GetPlatormHeight(int platform)
    {
        return platformHeights[platform];
    }

    public float GetEnemyCount()
    {
        return enemyCount;
    }

    public void EnableBasePlatform(int index, bool enabled)
    {
        // Index is a platform the player has reached; this toggles the next platform's base
        // collider and does nothing beyond the last one built.
        if (index + 1 < basePlatforms.Count)
        {
            basePlatforms[index + 1].EnablePlatformCollider(enabled);
        }
    }

    private void SetPlatformColor(GameObject step)
    {
        step.GetComponent<SpriteRenderer>().color = GetPlatformColor();
    }

    private Color GetPlatformColor()
    {
        // Enemy IDs outside 1 to 5 get the same color as ID 1.
        int enemy = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
        switch (enemy)
        {
            case 1:
                return new Color(132 / 255f, 117 / 255f, 120 / 255f);

            case 2:
                return new Color(98 / 255f, 110 / 255f, 190 / 255f);

            case 3:
                return new Color(80 / 255f, 169 / 255f, 176 / 255f);

            case 4:
                return new Color(177 / 255f, 187 / 255f, 1f);

            case 5:
                return new Color(1f, 117 / 255f, 209 / 255f);
        }
        return new Color(132 / 255f, 117 / 255f, 120 / 255f);
    }
}
