/*
 * Turns pointer presses and drags on the bg rectangle into a direction vector huong, which stays
 * in the x–z plane with length at most 1, and moves the js knob to match. Releasing the pointer
 * sets huong back to zero; other scripts read huong to decide movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class Joystick_DK : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
    public RectTransform bg;
    public RectTransform js;
    public Vector3 huong;
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 touchPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(bg, eventData.position,eventData.pressEventCamera,out touchPos);
        touchPos = new Vector2( touchPos.x/bg.sizeDelta.x,touchPos.y / bg.sizeDelta.y);
        // Maps the touch to the range -1..1 for a pivot of 0 or 1. With pivot x 0 and width 300, a
        // touch at 225 gives 0.75, then 0.5.
        float x = bg.pivot .x ==1?touchPos.x *2+1:touchPos.x *2-1;
        float z = bg.pivot.y == 1 ? touchPos.y * 2 + 1 : touchPos.y * 2 - 1;
        huong = new Vector3(x ,0, z);
        // Caps diagonal input at length 1, so (1,0,1) becomes about (0.707,0,0.707).
        huong = (huong.magnitude > 1) ? huong.normalized : huong;
        // The knob moves at most a third of the rectangle's size, so a width of 300 gives up to
        // 100.
        js.anchoredPosition = new Vector2(huong.x  * (bg.sizeDelta.x / 3), huong.z  * (bg.sizeDelta.y / 3));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        huong = Vector3.zero;
        js.anchoredPosition = Vector2.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
