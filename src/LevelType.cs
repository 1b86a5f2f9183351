/*
 * Lists level kinds; UpsellScreen sets Campaign or Puzzle on LevelLoader.levelType before opening
 * pack selection.
 */
using UnityEngine;

public enum LevelType
{
    Campaign,
    Puzzle,
    Extreme,
    Splash,
    Casual,
    Cluster,
    Matching,
}
