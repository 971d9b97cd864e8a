using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理: a canvas kept across scenes with one layer per E_UI_Layer; panels come from Resources "UI/".
/// </summary>
public class UIManager : SingletonBase<UIManager>
{
    private Dictionary<string, BasePanel> panelDic = new Dictionary<string, BasePanel>();
    private Transform canvas;

    public UIManager()
    {
        canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        GameObject.DontDestroyOnLoad(canvas.gameObject);
        foreach (E_UI_Layer layer in Enum.GetValues(typeof(E_UI_Layer)))
        {
            new GameObject(layer.ToString(), typeof(RectTransform)).transform.SetParent(canvas, false);
        }
    }

    /// <summary>
    /// 显示面板; an open panel is returned again.
    /// </summary>
    public T ShowPanel<T>(string panelName, E_UI_Layer layer) where T : BasePanel
    {
        if (panelDic.ContainsKey(panelName))
        {
            return panelDic[panelName] as T;
        }
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + panelName));
        obj.transform.SetParent(canvas.GetChild((int)layer), false);
        T panel = obj.GetComponent<T>();
        panelDic.Add(panelName, panel);
        panel.ShowMe();
        return panel;
    }

    public void HidePanel(string panelName)
    {
        if (panelDic.ContainsKey(panelName))
        {
            panelDic[panelName].HideMe();
            GameObject.Destroy(panelDic[panelName].gameObject);
            panelDic.Remove(panelName);
        }
    }

    public T GetPanel<T>(string panelName) where T : BasePanel
    {
        return panelDic.ContainsKey(panelName) ? panelDic[panelName] as T : null;
    }
}
