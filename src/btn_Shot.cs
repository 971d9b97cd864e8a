/*
 * Pointer-down handler that calls the singleton Car's Shot on press, not on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class btn_Shot : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        MonoSingleton<Car>.GetInstance().Shot();
    }
}
