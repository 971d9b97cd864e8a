using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面: hearts, quilts, cakes and score, and the flight joystick.
/// </summary>
public class GamePanel : BasePanel
{
    public Joystick joy;

    void Start()
    {
        UpdateHeartUI();
        UpdateNumAndScore();
    }

    //显示摇杆
    public void ShowJoystick()
    {
        joy = UIManager.GetInstance().ShowPanel<BasePanel>("JoyStickPanel", E_UI_Layer.Mid).GetComponentInChildren<Joystick>();
    }

    //一颗心一点血
    public void UpdateHeartUI()
    {
        Transform hearts = GetControl<RectTransform>("Hearts");
        for (int i = 0; i < hearts.childCount; i++)
        {
            hearts.GetChild(i).gameObject.SetActive(i < Car.GetInstance().HP);
        }
    }

    public void UpdateNumAndScore()
    {
        Car car = Car.GetInstance();
        GetControl<Text>("txt_Quilt").text = car.quiltNum + "/" + car.targetQuiltNum;
        GetControl<Text>("txt_Cake").text = car.cakeNum + "/" + car.targetCakeNum;
        GetControl<Text>("txt_Score").text = GameManager.GetInstance().score.ToString();
    }
}
