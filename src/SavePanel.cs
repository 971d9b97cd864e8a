using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 保存界面: saves the run's score and time when shown.
/// </summary>
public class SavePanel : BasePanel
{
    void Start()
    {
        GetControl<Button>("btn_Close").onClick.AddListener(() =>
        {
            UIManager.GetInstance().HidePanel("SavePanel");
        }
        );
    }

    public override void ShowMe()
    {
        base.ShowMe();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "save.txt"),
            "score " + GameManager.GetInstance().score + "\ntime " + (int)GameManager.GetInstance().gameTime + "\n");
    }
}
