/*
 * Declares paired OnSpawn and OnUnSpawn callbacks that implementing objects must provide.
 */
using UnityEngine;

public interface IReusable
{
    void OnSpawn();
    void OnUnSpawn();
}
