using UnityEngine;

public class MainManager : MonoSingleton<MainManager>
{
    [Header("开局血量")]
    public int HP;
}
