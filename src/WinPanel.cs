/*
 * Win screen panel: Start wires the save, quit-to-menu and restart buttons and fills in the final
 * score and whole-second game time. Showing the panel freezes scaled time, and hiding it restores
 * normal speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 胜利界面
/// </summary>
public class WinPanel : BasePanel
{
    // Start is called before the first frame update
    void Start()
    {
        //保存游戏按钮的实现
        GetControl<Button>("btn_Save").onClick.AddListener(() =>
        {
            UIManager.GetInstance().ShowPanel<SavePanel>("SavePanel", E_UI_Layer.System);
        }
        );

        //返回主菜单的实现
        GetControl<Button>("btn_Quit").onClick.AddListener(() =>
        {
            UIManager.GetInstance().HidePanel("GamePanel");
            UIManager.GetInstance().HidePanel("WinPanel");
            SceneManager.LoadScene("MainScene");
        }
        );

        //重新开始游戏
        GetControl<Button>("btn_ReStart").onClick.AddListener(() =>
        {
            UIManager.GetInstance().HidePanel("GamePanel");
            UIManager.GetInstance().HidePanel("WinPanel");
            UIManager.GetInstance().HidePanel("JoyStickPanel");
            // Reloads the currently active scene by its build index, restarting the level from
            // scratch.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        );

        //更新分数和时间
        GetControl<Text>("txt_Score").text = GameManager.GetInstance().score.ToString();
        // The int cast truncates gameTime, so 12.9 seconds displays as 12.
        GetControl<Text>("txt_Time").text = ((int)GameManager.GetInstance().gameTime).ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //暂停游戏
    public override void ShowMe()
    {
        base.ShowMe();
        // A time scale of zero halts scaled time, pausing gameplay while this panel is visible.
        Time.timeScale = 0;
    }

    //开启游戏
    public override void HideMe()
    {
        base.HideMe();
        Time.timeScale = 1;
    }
}
