/*
 * Lists ball kinds with explicit values 0 to 15: plain colors, None, Bomb, double colors, then
 * special kinds.
 */
using UnityEngine;

public enum BallType
{
    Red = 0,
    Green = 1,
    Blue = 2,
    Yellow = 3,
    Purple = 4,
    Black = 5, 
    None = 6,
    Bomb = 7,
    DoubleRed = 8,
    DoubleGreen = 9,
    DoubleBlue = 10,
    DoubleYellow = 11,
    DoublePurple = 12,
    Indestructable = 13,
    WildCard = 14,
    ChainReaction = 15,
}
