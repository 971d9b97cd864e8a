/*
 * Drives the player car through three modes (road lanes, sky and space) and holds its HP and
 * collection counts. On the road, W and S step posType between three lanes; SwitchPosY sets the
 * target height and sorting layer, and Update eases toward it while the wheels spin. In the air,
 * the GamePanel joystick moves the car in FixedUpdate, and K fires pooled bullets after a
 * cooldown. Reaching targetQuiltNum switches to sky, reaching targetCakeNum switches to space, and
 * SwitchToRoad flies back to the position saved on takeoff. Other scripts read isFly, isSpace and
 * isLock to steer spawning and drift.
 */
using System.Collections;
using UnityEngine;

public class Car : MonoSingleton<Car>
{
    public SortingLayer player1Sort;
    public SortingLayer player2Sort;
    public SortingLayer player3Sort;

    public SpriteRenderer[] sprits;

    [Header("战斗数值")]
    public int MaxHP;
    public int HP;

    [Header("收集物")]
    public int quiltNum;
    public int cakeNum;
    public int targetQuiltNum;
    public int targetCakeNum;
    [Header("各种判定")]
    public bool isFly;
    public bool isSpace;
    public bool isLock;

    public float wheelSpeed;
    public float speed;
    public Transform Wheels;

    [Header("发射相关")]
    public Transform shotPos;
    public float shotColdTime;
    float shotColdTimer;
    private bool isCanShot;

    [Header("纵向移动")]
    public PosType posType;
    public float targetY;
    public float speed_Y;
    Vector3 targetPos;
    public Transform upTrans;
    public Transform middleTrans;
    public Transform downTrans;

    [Header("空战模式")]
    public Vector3 originPos;

    public Animator BKAnim;
    public Animator RoadAnim;
    public Animator cameraAnim;
    public Animator manAnim;
    public Animator akAnim;

    Animator anim;

    void Start()
    {
        // The sprite list must be filled before SwitchPosY, because that method rewrites each
        // renderer's sorting layer.
        sprits = GetComponentsInChildren<SpriteRenderer>();
        SwitchPosY();
        anim = GetComponent<Animator>();

        // Both values start from MainManager's HP, so the car always begins at full health.
        MaxHP = MonoSingleton<MainManager>.GetInstance().HP;
        HP = MonoSingleton<MainManager>.GetInstance().HP;
    }

    private void FixedUpdate()
    {
        // While locked, both joystick movement and Update input stop, and Hurt ignores hits.
        if (isLock)
        {
            return;
        }

        if (isFly)
        {
            // Joystick axes run from -1 to 1, so full tilt moves the car speed units per second on
            // each axis.
            transform.Translate(Vector3.right * speed * Time.fixedDeltaTime * SingletonBase<UIManager>.GetInstance().GetPanel<GamePanel>("GamePanel").joy.Horizontal);
            transform.Translate(Vector3.up * speed * Time.fixedDeltaTime * SingletonBase<UIManager>.GetInstance().GetPanel<GamePanel>("GamePanel").joy.Vertical);
        }
    }

    void Update()
    {
        if (isLock)
        {
            return;
        }
        if (isFly)
        {
            

            #region 冷却计时器
            // isCanShot only refreshes while flying, so Shot may fire immediately after takeoff if
            // enough time has accumulated.
            shotColdTimer += Time.deltaTime;
            if (shotColdTimer >= shotColdTime)
            {
                isCanShot = true;
            }
            else
            {
                isCanShot = false;
            }
            #endregion
            //开火
            if (Input.GetKeyDown(KeyCode.K))
            {
                Shot();
            }
        }
        else
        {
            // 陆地车子几个位置切换
            if (Input.GetKeyDown(KeyCode.W))
            {
                SwitchPosToUp();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                SwitchPosToDown();
            }

            WheelsRoll();

            //上移
            MoveY();
        }
    }

    public void Shot()
    {
        if (isCanShot)
        {
            akAnim.SetTrigger("Shot");
            SingletonBase<AudioMgr>.GetInstance().PlaySound("AK");

            MonoSingleton<ObjectPool>.GetInstance().GetObjectFormPool("Bullet_Player", shotPos.position);
            // Resetting the timer makes isCanShot false again until shotColdTime seconds pass.
            shotColdTimer = 0;
        }
    }

    public void CloseLock()
    {
        isLock = false;
    }

    public IEnumerator SwitchToRoad()
    {
        isLock = true;
        // The coroutine moves the car toward originPos at speed each frame until it is within 0.1
        // units; isLock stays set, so player input is blocked throughout and afterward.
        while (Vector2.Distance(originPos, transform.position) >= 0.1f)
        {
            Vector2 dir = (originPos - transform.position).normalized;
            transform.Translate(dir * speed * Time.deltaTime);

            yield return 0;
        }

        RoadAnim.SetTrigger("ToRoad");
        anim.SetTrigger("ToRoad");
        cameraAnim.SetTrigger("Back");

        // isLock is not cleared here, so CloseLock must be called before road input resumes.
        isFly = false;
    }

    public void SwitchToSky()
    {
        SingletonBase<UIManager>.GetInstance().GetPanel<GamePanel>("GamePanel").ShowJoystick();

        // The takeoff position is stored so that SwitchToRoad can return the car to the same spot.
        originPos = transform.position;

        RoadAnim.SetTrigger("ToSky");
        anim.SetTrigger("ToSky");
        cameraAnim.SetTrigger("Fly");

        manAnim.SetTrigger("Fly");

        // Sky mode starts locked; joystick control begins only after something calls CloseLock.
        isLock = true;
        isFly = true;
    }

    public void SwitchToSpace()
    {
        // Space mode also sets isFly, so flight controls apply there too; isSpace additionally
        // makes bullets and enemies drift down.
        originPos = transform.position;
        BKAnim.SetTrigger("ToSpace");
        RoadAnim.SetTrigger("ToSpace");

        anim.SetTrigger("ToSpace");
        manAnim.SetTrigger("Fly");

        isSpace = true;
        isLock = true;
        isFly = true;
        MonoSingleton<GameManager>.GetInstance().ChangeScore(1000);
    }

    public void MoveY()
    {
        targetPos.x = transform.position.x;
        targetPos.y = targetY;
        // Only the y gap is non-zero, and the step scales with it, which eases the car in: with a
        // gap of 2, speed_Y of 5 and a frame of 0.02 s, it moves 0.2.
        Vector3 dir = targetPos - transform.position;

        // The 0.01 tolerance stops endless tiny corrections once the car is close to the lane
        // height.
        if (Mathf.Abs(transform.position.y - targetY) > 0.01f)
        {
            transform.Translate(dir * speed_Y * Time.deltaTime);
        }
    }

    public void WheelsRoll()
    {
        for (int i = 0; i < Wheels.childCount; i++)
        {
            Wheels.GetChild(i).Rotate(Vector3.forward * -wheelSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 往上走一格
    /// </summary>
    public void SwitchPosToUp()
    {
        if (posType == PosType.Up)
        {
            return;
        }
        // The enum order is Up=0, Middle=1, Down=2, so subtracting one moves a lane up and adding
        // one moves a lane down; the guards keep the value inside the three lanes.
        posType = posType - 1;
        SwitchPosY();
    }

    public void SwitchPosToDown()
    {
        if (posType == PosType.Down)
        {
            return;
        }
        posType = posType + 1;
        SwitchPosY();
    }

    public void SwitchPosY()
    {
        // Each lane pairs a target height with a sorting layer (Player1 top to Player3 bottom), so
        // the car draws in front of or behind the lane props.
        switch (posType)
        {
            default:
                break;
            case PosType.Up:
                targetY = upTrans.position.y;
                for (int i = 0; i < sprits.Length; i++)
                {
                    sprits[i].sortingLayerName = "Player1";
                }
                break;
            case PosType.Middle:
                targetY = middleTrans.position.y;
                for (int i = 0; i < sprits.Length; i++)
                {
                    sprits[i].sortingLayerName = "Player2";
                }
                break;
            case PosType.Down:
                targetY = downTrans.position.y;
                for (int i = 0; i < sprits.Length; i++)
                {
                    sprits[i].sortingLayerName = "Player3";
                }
                break;
        }
    }

    public void AddForce()
    {
        quiltNum += 10;
    }
    /// <summary>
    /// 被击中处理
    /// </summary>
    public void Hurt()
    {
        if (isLock)
        {
            return;
        }
        SingletonBase<AudioMgr>.GetInstance().PlaySound("中弹");
        anim.SetTrigger("Hurt");
        ChangeHP(-1);
        MonoSingleton<GameManager>.GetInstance().ChangeScore(-50);
    }

    /// <summary>
    /// 归一化血量
    /// </summary>
    /// <param name="num"></param>
    public void ChangeHP(int num)
    {
        HP += num;
        // HP is capped at MaxHP; at zero or below it is left as is, and GameManager handles the
        // game over.
        if (HP >= MaxHP)
        {
            HP = MaxHP;
        }
        if (HP <= 0)
        {
            MonoSingleton<GameManager>.GetInstance().GameOver();
        }

        SingletonBase<UIManager>.GetInstance().GetPanel<GamePanel>("GamePanel").UpdateHeartUI();
    }

    /// <summary>
    /// 归一化被子生产
    /// </summary>
    /// <param name="num"></param>
    public void ChangeQuiltNum(int num)
    {
        quiltNum += num;
        // The count is clamped to the range 0 to targetQuiltNum, and reaching the target triggers
        // the sky transition, which fires again on each later gain while at the cap.
        if (quiltNum <= 0)
        {
            quiltNum = 0;
        }
        else if (quiltNum >= targetQuiltNum)
        {
            quiltNum = targetQuiltNum;
            SwitchToSky();
        }

        SingletonBase<UIManager>.GetInstance().GetPanel<GamePanel>("GamePanel").UpdateNumAndScore();
    }

    public void ChangeCakeNum(int num)
    {
        // This mirrors ChangeQuiltNum: the cake count is clamped to the range 0 to targetCakeNum,
        // and reaching the target triggers space mode and a 1000-point bonus.
        cakeNum += num;
        if (cakeNum <= 0)
        {
            cakeNum = 0;
        }
        else if (cakeNum >= targetCakeNum)
        {
            cakeNum = targetCakeNum;
            SwitchToSpace();
        }
        SingletonBase<UIManager>.GetInstance().GetPanel<GamePanel>("GamePanel").UpdateNumAndScore();
    }

    public void GameWin()
    {
        MonoSingleton<GameManager>.GetInstance().GameWin();
    }

    public enum PosType
    {
        Up,
        Middle,
        Down
    }
}
