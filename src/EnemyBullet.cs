/*
 * An enemy projectile that adds leftward flight at speed to the base drift; on touching the
 * Player, it hurts the car, returns to the pool and spawns a flash.
 */
using UnityEngine;

public class EnemyBullet : Bullet
{
    protected override void Start()
    {
    }
    protected override void Update()
    {
        base.Update();
        transform.Translate(Vector3.left * speed * Time.deltaTime);
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            MonoSingleton<Car>.GetInstance().Hurt();
            ReturnSelf();
            Explosion();
        }
    }
}
