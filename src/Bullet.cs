/*
 * Base behaviour for pooled projectiles: it recycles the bullet once it is 17 units from centre
 * and adds a vertical drift that depends on the car's mode. Subclasses supply their own flight and
 * collision handling, and return through ReturnSelf and Explosion.
 */
using UnityEngine;

public class Bullet : MonoBehaviour,IReusable
{
    public float speed;

    protected virtual void Start()
    {
        
    }

    protected virtual void Update()
    {
        if (Mathf.Abs(transform.position.x) >= 17)
        {
            ReturnSelf();
        }
        // While the car is on the road, everything drifts up at 5 units per second, and in space
        // it drifts down at 8, so bullets follow the scene's camera-mode shifts.
        if (!MonoSingleton<Car>.GetInstance().isFly)
        {
            transform.Translate(Vector3.up * 5 * Time.deltaTime);
        }
        if (MonoSingleton<Car>.GetInstance().isSpace)
        {
            transform.Translate(Vector3.down * 8 * Time.deltaTime);
        }
    }

    public virtual void OnSpawn()
    {
        
    }

    public virtual void OnUnSpawn()
    {
        
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        
    }

    public void ReturnSelf()
    {
        // The pool key is the object name without the "(Clone)" suffix that Instantiate adds, so a
        // pooled prefab must keep that naming.
        MonoSingleton<ObjectPool>.GetInstance().ReturnObjectToPool(gameObject.name.Replace("(Clone)", ""), gameObject);
    }

    protected virtual void Explosion()
    {
        MonoSingleton<ObjectPool>.GetInstance().GetObjectFormPool("flash", transform.position);
    }
}
