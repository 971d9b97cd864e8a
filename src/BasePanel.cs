using UnityEngine;

/// <summary>
/// 面板基类
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// 按名字找子控件
    /// </summary>
    protected T GetControl<T>(string controlName) where T : Component
    {
        foreach (T control in GetComponentsInChildren<T>(true))
        {
            if (control.name == controlName)
            {
                return control;
            }
        }
        return null;
    }

    public virtual void ShowMe()
    {
    }

    public virtual void HideMe()
    {
    }
}
