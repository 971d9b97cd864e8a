/*
 * Enumerates four item categories, with underlying values 0 to 3 in declared order.
 */
using UnityEngine;

public enum ItemType
{
    OtherCar,
    Chicken,
    Quilt,
    Bar
}
