using UnityEngine;
using UnityEngine.EventSystems;

// On the garage's ScrollRect: a swipe moves to the page it ends on, a small one a page its way.
public class GarageDragControl : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public GarageControl Garage;
    float startPosition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Garage.disableScrolling)
            return;
        Garage.dragging = true;
        startPosition = Garage.SR.horizontalNormalizedPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!Garage.dragging)
            return;
        float moved = Garage.SR.horizontalNormalizedPosition - startPosition;
        bool smallSwipe = Mathf.Abs(moved) < 0.5f / (Garage.SubPanels.Length - 1);
        Garage.SelectedSubPanelNumber = Garage.GetCurrentSubPanelNumber(smallSwipe, System.Math.Sign(moved));
        Garage.dragging = false;
    }
}
