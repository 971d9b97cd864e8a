using UnityEngine;

public class Explosion : MonoBehaviour,IReusable
{
    public float destroyTime;
    float destroyTimer;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Returns to the pool after destroyTime seconds; the reset makes a reused instance wait
        // the full time again.
        destroyTimer += Time.deltaTime;
        if (destroyTimer >= destroyTime)
        {
            returnSelf();
            destroyTimer = 0;
        }
    }

    public void returnSelf()
    {
        MonoSingleton<ObjectPool>.GetInstance().ReturnObjectToPool(gameObject.name.Replace("(Clone)", ""), gameObject);
    }

    public void OnSpawn()
    {
        
    }

    public void OnUnSpawn()
    {
        
    }
}
