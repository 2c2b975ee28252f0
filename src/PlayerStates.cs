/*
 * Three states a player can be in: walking, attacking or waiting.
 */
using UnityEngine;

public class PlayerStates {

    public enum PlayerState
    {
        k_walking,
        k_attacking,
        k_waiting
    }
}
