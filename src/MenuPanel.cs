/*
 * Keeps hasFocus true while the pointer is over this UI element and false once it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuPanel : MonoBehaviour, IPointerExitHandler, IEventSystemHandler, IPointerEnterHandler
{

    public bool hasFocus;
    
    public void OnPointerExit(PointerEventData eventData)
    {
        hasFocus = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hasFocus = true;
    }
}
