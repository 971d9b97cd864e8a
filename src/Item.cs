/*
 * A pooled road item that scrolls left at the game speed plus its own speed, sinks while the car
 * flies, and returns itself to the pool once it leaves the screen. Spawners call
 * ChangeSortinglayer with a lane index and position the item themselves, and subclasses handle
 * hits through BeHit.
 */
using UnityEngine;

public class Item : MonoBehaviour,IReusable
{
    public SpriteRenderer[] sprits;
    public ItemType type;
    public float speed;
    public bool isCanMove;
    public float offsetY;

    protected virtual void Start()
    {
        
        sprits = GetComponentsInChildren<SpriteRenderer>();
    }
    protected virtual void Update()
    {
        Move();

        // An item recycles when it passes x = -17 on the left or y = -10 below, the second case
        // covering items that sink during flight.
        if (transform.position.x <= -17 || transform.position.y <= -10)
        {
            returnSelf();
        }
    }

    public void Move()
    {
        if (!isCanMove)
        {
            return;
        }
        // The scroll rate combines the GameManager's speed with the item's own, so a positive
        // speed makes the item move faster than the road.
        transform.Translate(Vector3.left * (MonoSingleton<GameManager>.GetInstance().speed + speed) * Time.deltaTime);

        if (MonoSingleton<Car>.GetInstance().isFly)
        {
            transform.Translate(Vector3.down * 4 * Time.deltaTime);
        }
    }

    public void returnSelf()
    {
        MonoSingleton<ObjectPool>.GetInstance().ReturnObjectToPool(gameObject.name.Replace("(Clone)", ""), gameObject);
    }

    public virtual void OnSpawn()
    {
        // Movement is re-enabled and renderers are re-collected on reuse, because BeHit may have
        // stopped the item and Start runs only once.
        isCanMove = true;
        sprits = GetComponentsInChildren<SpriteRenderer>();
    }

    public virtual void OnUnSpawn()
    {
        isCanMove = true;
    }

    public void ChangeSortinglayer(int index)
    {
        // Lane indices 0, 1 and 2 map to the UpRoad, MiddleRoad and LowRoad layers; any other
        // index leaves the layers unchanged.
        switch (index)
        {
            default:
                break;
            case 0:
                for (int i = 0; i < sprits.Length; i++)
                {
                    sprits[i].sortingLayerName = "UpRoad";
                }
                break;
            case 1:
                for (int i = 0; i < sprits.Length; i++)
                {
                    sprits[i].sortingLayerName = "MiddleRoad";
                }
                break;
            case 2:
                for (int i = 0; i < sprits.Length; i++)
                {
                    sprits[i].sortingLayerName = "LowRoad";
                }
                break;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        
    }

    protected virtual void BeHit()
    {
        // A hit item stops scrolling but still recycles only by leaving the screen, or when a
        // subclass calls returnSelf.
        isCanMove = false;
    }
}
