/*
 * Pointer-down handler that moves the singleton Car to the higher lane on each press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class btn_Up : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        //切换到较高的车道
        MonoSingleton<Car>.GetInstance().SwitchPosToUp();
    }
}
