/*
 * Spawns obstacles and enemies ahead of the car based on its mode. Nothing spawns while the car is
 * locked. While flying, groups of pooled enemies appear at random heights after random intervals.
 * On the road, one or two random items drop into distinct lanes, with their sorting layer and
 * height set per lane.
 */
using UnityEngine;

public class EnemyCreatManager : MonoBehaviour
{
    [Header("障碍物生成相关")]
    float creatBarTime;
    float creatBarTimer;
    public float minBarTime;
    public float maxBarTime;
    [Header("位置")]
    public Transform upTrans;
    public Transform middleTrans;
    public Transform downTrans;
    public float[] Y_PosArry = new float[3];
    float usedYPos;

    [Header("敌机生成")]
    public float minEnemyTime;
    public float maxEnemyTime;
    float creatTime;
    float creatTimer;
    [Header("数量")]
    public int creatEnemyMaxNum;
    public int creatEnemyMinNum;
    [Header("位置")]
    public float maxY;
    public float minY;


    void Start()
    {
        creatTime = Random.Range(minEnemyTime, maxEnemyTime);
        creatBarTime = Random.Range(minBarTime, maxBarTime);
        // The lane heights are cached in Up, Middle, Down order, and that index also picks the
        // item's sorting layer in Item.ChangeSortinglayer.
        Y_PosArry[0] = upTrans.position.y;
        Y_PosArry[1] = middleTrans.position.y;
        Y_PosArry[2] = downTrans.position.y;
        usedYPos = 0;
    }

    void Update()
    {
        if (MonoSingleton<Car>.GetInstance().isLock)
        {
            return;
        }

        if (MonoSingleton<Car>.GetInstance().isFly)
        {
            #region 生成敌机
            creatTimer += Time.deltaTime;
            if (creatTimer >= creatTime)
            {
                CreatEnemy();
                creatTimer = 0;
                creatTime = Random.Range(minEnemyTime, maxEnemyTime);
            }
        }
        #endregion
        else
        {
            #region 生成障碍物
            creatBarTimer += Time.deltaTime;
            if (creatBarTimer >= creatBarTime)
            {
                // An integer Random.Range excludes its upper bound, so 51 of the 100 values give
                // one obstacle and 49 give two.
                if (Random.Range(0, 100) <= 50)
                {
                    CreatBar(1);
                }
                else
                {
                    CreatBar(2);
                }
                // Clearing usedYPos lets the next wave use any lane again.
                usedYPos = 0;
                creatBarTimer = 0;
                creatBarTime = Random.Range(minBarTime, maxBarTime);
            }
            #endregion
        }
    }

    public void CreatEnemy()
    {
        // The integer form excludes the maximum: with minimum 2 and maximum 5, groups contain 2, 3
        // or 4 enemies.
        int num = Random.Range(creatEnemyMinNum, creatEnemyMaxNum);
        for (int i = 0; i < num; i++)
        {
            Vector3 pos = new Vector3(transform.position.x, Random.Range(minY,maxY), 0);
            
            MonoSingleton<ObjectPool>.GetInstance().GetObjectFormPool("enemy", pos);
        }
    }

    public void CreatBar(int num)
    {
        for (int i = num; i > 0; i--)
        {
            // The value runs from 0 to 3, and its name is used as the pool key, so each of those
            // ItemType names needs a matching pool entry.
            ItemType type = (ItemType)Random.Range(0, 4);
            int index = Random.Range(0, Y_PosArry.Length);
            // If the lane matches the one just used, the method restarts with the remaining count
            // and rolls again, so two obstacles in one wave land in different lanes.
            if (usedYPos == Y_PosArry[index])
            {
                CreatBar(i);
                return;
            }
            GameObject go = MonoSingleton<ObjectPool>.GetInstance().GetObjectFormPool(type.ToString(), Vector3.zero);
            go.GetComponent<Item>().ChangeSortinglayer(index);
            // The item's own offsetY is added to the lane height so that differently shaped props
            // sit correctly on the road.
            go.transform.position = new Vector3(transform.position.x, Y_PosArry[index] + go.GetComponent<Item>().offsetY, 0);
            usedYPos = Y_PosArry[index];
        }
    }
}
