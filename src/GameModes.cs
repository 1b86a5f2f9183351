/*
 * Lists game modes; UpsellScreen treats None as no mode and hides its buy-mode button.
 */
using UnityEngine;

public enum GameModes
{
    Story,
    Puzzle,
    Infinite,
    None,
}
