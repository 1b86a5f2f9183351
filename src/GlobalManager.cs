/*
 * Declares shared enums for control scheme, drag style, gameplay scene state, device and music
 * track; none set values, so member order fixes their numbers.
 */
using UnityEngine;

public enum GameControlSettings
{
    Mouse,
    Button,
    Slider,
    Accelerometer,
    Scroll,
}

public enum DragType
{
    Tail,
    BallUp,
    BallDrag,
}

public enum GameplaySceneState
{
    Tutorial,
    Embark,
    Gameplay,
    Paused,
    Splash,
    Menus,
    Win,
    Lose,
    Reset,
}

public enum Device
{
    iPhone,
    Android,
    Web,
}

public enum MusicType
{
    Splash,
    Menu,
    Options,
    InGame,
    Pause,
    Comic,
    Credits,
}
