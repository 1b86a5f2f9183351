/*
 * Each member carries an explicit integer ID grouped by star, puzzle, extreme and hot-potato
 * goals; reordering members keeps values, but editing a number changes the ID.
 */
using UnityEngine;

public enum Achievements
{
    Stars25 = 964132,
    Stars50 = 964152,
    Stars100 = 964172,
    Stars200 = 964192,
    Stars300 = 964242,
    Stars360 = 964262,

    Puzzle15 = 964272,
    Puzzle30 = 964282,
    Puzzle50 = 964292,
    Puzzle75 = 964302,
    Puzzle100 = 964312,
    Puzzle120 = 964322,

    Extreme1 = 964332,
    Extreme3 = 964342,
    Extreme5 = 964352,
    Extreme6 = 964362,
    Extreme7 = 964372,

    HotPotato3 = 999692,
    HotPotato4 = 999702,
    HotPotato5 = 999722,
    HotPotato6 = 999712,
}
