using UnityEngine;

public class PlayerBullet : Bullet
{
    /// <summary>
    /// Moves right by speed, in addition to the base pool return and drift.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();
        if (enemy != null)
        {
            enemy.ReturnSelf();
            ReturnSelf();
            Explosion();
        }
    }
}
