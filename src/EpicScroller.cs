/*
 * Drags its object vertically with the pointer and keeps the grab offset, so the object does not
 * jump to the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Epic scroller.
/// </summary>
public class EpicScroller : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    float _mouseYOffset;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Example: pointer y 300 and object y 250 give offset 50; a drag to pointer y 400 moves
        // the object to y 350.
        _mouseYOffset = EpicUtils.GetMousePosition().y - transform.position.y;
    }

    public void OnDrag(PointerEventData eventData)
    {
        float mouseY = EpicUtils.GetMousePosition().y - _mouseYOffset;
        Vector3 positionNew = new Vector3(transform.position.x, mouseY, transform.position.z);
        gameObject.transform.position = positionNew;
    }
}
