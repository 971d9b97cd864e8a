/*
 * Contract for objects notified with a Vector3 position through BeBomb.
 */
using UnityEngine;

public interface IBeBomb
{
    void BeBomb(Vector3 pos);
}
