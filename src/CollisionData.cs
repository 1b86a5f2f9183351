/*
 * Carries a collision test result: whether a hit occurred and both balls involved.
 */
using UnityEngine;

public struct CollisionData
{
    public bool didCollisionOccur;
    public Ball object1;
    public Ball object2;
}
