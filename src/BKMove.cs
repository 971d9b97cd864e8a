/*
 * Scrolls every child of this object left at the GameManager speed times speedOffset, and shifts
 * any child that passes x = -offset right by twice offset so the strip loops.
 */
using UnityEngine;

public class BKMove : MonoBehaviour
{
    private float speed;
    public float speedOffset;
    public float offset;

    private void Update()
    {
        speed = MonoSingleton<GameManager>.GetInstance().speed * this.speedOffset;
        foreach (Transform item in this.transform)
        {
            Vector3 targetPos = item.position;
            targetPos.x -= this.speed * Time.deltaTime;

            if (targetPos.x < -offset)
            {
                targetPos.x += offset * 2;
            }

            item.position = targetPos;
        }
    }
}
