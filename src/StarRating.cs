/*
 * Holds two time thresholds for a star rating, one for three stars and one for two.
 */
using UnityEngine;

public struct StarRating
{
    public float threeStarTime;
    public float twoStarTime;
}
