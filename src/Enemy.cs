/*
 * A pooled enemy plane that flies left at a random speed while bobbing on a sine wave and fires a
 * pooled bullet every shotTime seconds. It recycles itself past x = -17, drifts up or down with
 * the car's mode as bullets do, and, on touching the Player, awards 100 points, hurts the car and
 * explodes back into the pool.
 */
using UnityEngine;

public class Enemy : MonoBehaviour,IReusable
{
    [Header("曲线运动")]
    public float changeSpeed = 2;
    public float changeSize = 0.5f;

    [Header("速度")]
    public float maxSpeed;
    public float minSpeed;
    float speed;

    [Header("发射相关")]
    public Transform shotPos;
    public float shotTime;
    float shotTimer;
    float time;

    private void Start()
    {
        // Start runs once per instance, so OnSpawn re-rolls the speed each time the enemy is
        // reused from the pool.
        speed = Random.Range(minSpeed, maxSpeed);
    }

    private void Update()
    {
        transform.Translate(Vector3.left * speed * Time.deltaTime);
        time += Time.deltaTime * changeSpeed;
        // The phase advances changeSpeed radians per second, so the vertical velocity swings
        // between plus and minus changeSize.
        transform.Translate(transform.up * changeSize * Time.deltaTime * Mathf.Sin(time));
        shotTimer += Time.deltaTime;
        if (shotTimer >= shotTime)
        {
            Shot();
            // Resetting the timer after each shot yields one bullet per shotTime interval,
            // regardless of frame rate.
            shotTimer = 0;
        }

        if (transform.position.x <= -17)
        {
            MonoSingleton<ObjectPool>.GetInstance().ReturnObjectToPool("enemy", gameObject);
        }
        if (!MonoSingleton<Car>.GetInstance().isFly)
        {
            transform.Translate(Vector3.up * 5 * Time.deltaTime);
        }
        if (MonoSingleton<Car>.GetInstance().isSpace)
        {
            transform.Translate(Vector3.down * 8 * Time.deltaTime);
        }
    }


    public void Shot()
    {
        MonoSingleton<ObjectPool>.GetInstance().GetObjectFormPool("Bullet_Enemy", shotPos.position);
    }


    public void OnSpawn()
    {
        speed = Random.Range(minSpeed, maxSpeed);
    }

    public void OnUnSpawn()
    {
        // Clearing the timer means a reused enemy waits a full interval before its first shot.
        shotTimer = 0;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            MonoSingleton<GameManager>.GetInstance().ChangeScore(100);
            MonoSingleton<Car>.GetInstance().Hurt();
            ReturnSelf();
        }
    }

    public void ReturnSelf()
    {
        Explosion();
        MonoSingleton<ObjectPool>.GetInstance().ReturnObjectToPool("enemy", gameObject);
    }

    public void Explosion()
    {
        SingletonBase<AudioMgr>.GetInstance().PlaySound("爆炸2");
        MonoSingleton<ObjectPool>.GetInstance().GetObjectFormPool("explosion", transform.position);
    }
}
