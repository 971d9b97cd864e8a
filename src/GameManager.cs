using UnityEngine;

/// <summary>
/// World speed, score and play time; opens the game and result panels.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public float speed;
    public int score;
    public float gameTime;

    void Start()
    {
        UIManager.GetInstance().ShowPanel<GamePanel>("GamePanel", E_UI_Layer.Bot);
    }

    void Update()
    {
        gameTime += Time.deltaTime;
    }

    public void ChangeScore(int num)
    {
        score += num;
        UIManager.GetInstance().GetPanel<GamePanel>("GamePanel").UpdateNumAndScore();
    }

    public void GameWin()
    {
        UIManager.GetInstance().ShowPanel<WinPanel>("WinPanel", E_UI_Layer.System);
    }

    /// <summary>
    /// A lost run ends on the same result panel.
    /// </summary>
    public void GameOver()
    {
        GameWin();
    }
}
