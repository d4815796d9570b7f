using UnityEngine;
using UnityEngine.EventSystems;

// Sits on a colorPicker's saturation/value square: the pointer's place across the square is the
// saturation and its place up the square the value.
public class satValPicker : MonoBehaviour, IPointerClickHandler, IDragHandler
{
    public colorPicker colPic;

    public void OnPointerClick(PointerEventData eventData){
        PickSV(eventData);
    }
    public void OnDrag(PointerEventData eventData){
        PickSV(eventData);
    }
    private void PickSV(PointerEventData eventData){
        RectTransform square = (RectTransform)transform;
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(square, eventData.position, null, out localPos);
        float S = Mathf.Clamp01((localPos.x - square.rect.x) / square.rect.width);
        float V = Mathf.Clamp01((localPos.y - square.rect.y) / square.rect.height);
        colPic.SetSV(S, V);
    }
}
