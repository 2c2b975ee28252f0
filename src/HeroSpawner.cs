/*
 * Instantiates the prefab for the selected hero and tags its PlayerController with the hero ID.
 * IDs 0, 1 and 2 pick the matching list entry, and any other ID falls back to the first prefab.
 * heroId still records the raw ID.
 */
using Spine.Unity;
using Drasavo.MrGun.Game;
using System.Collections.Generic;
using UnityEngine;

public class HeroSpawner : MonoBehaviour
{
    public List<GameObject> heroes;

    public PlayerController SpawnHero()
    {
        GameObject hero;
        switch (GameState.SharedInstance.HeroID)
        {
            case 0:
                hero = heroes[0];
                break;

            case 1:
                hero = heroes[1];
                break;

            case 2:
                hero = heroes[2];
                break;

            default:
                hero = heroes[0];
                break;
        }
        GameObject player = Instantiate(hero);
        PlayerController playerController = player.GetComponent<PlayerController>();
        playerController.heroId = GameState.SharedInstance.HeroID;
        return playerController;
    }
}
