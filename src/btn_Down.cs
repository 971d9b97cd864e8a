/*
 * Pointer-down handler that moves the singleton Car to the lower lane on each press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class btn_Down : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        //切换到较低的车道
        MonoSingleton<Car>.GetInstance().SwitchPosToDown();
    }
}
