using UnityEngine;
using com.ootii.Messages;

/// <summary>
/// The pointer script of drag tiles and match items; the scene sets messageName and spriteNumber,
/// the tile's or the pair's index. A tile follows the pointer and, when let go, sends messageName
/// with spriteNumber. A match item stays put and sends messageName plus "Down" with its
/// GameObject, then "Drag" and "Up" with the pointer's world position; the games read its name,
/// "image" or "button", as its side. Disabled, it gets no pointer events.
/// </summary>
public class DragScript : MonoBehaviour {
    public string messageName;
    public int spriteNumber;
    public bool matchItem;

    private Vector3 PointerPosition()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector3(point.x, point.y, transform.position.z);
    }
    private void OnMouseDown()
    {
        if (matchItem)
        {
            MessageDispatcher.SendMessage(this, messageName + "Down", gameObject, 0);
        }
    }
    private void OnMouseDrag()
    {
        if (matchItem)
        {
            MessageDispatcher.SendMessage(this, messageName + "Drag", PointerPosition(), 0);
        }
        else
        {
            transform.position = PointerPosition();
        }
    }
    private void OnMouseUp()
    {
        if (matchItem)
        {
            MessageDispatcher.SendMessage(this, messageName + "Up", PointerPosition(), 0);
        }
        else
        {
            MessageDispatcher.SendMessage(this, messageName, spriteNumber, 0);
        }
    }
}
