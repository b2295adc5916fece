/*
 * Lets a Text element scroll vertically when dragged on the panel named ContentTextPanel.
 * onDragStart records where the pointer grabbed, relative to the text's world position. Each
 * onDrag converts the current pointer to world space and measures how far it is from that grab
 * offset. It then clamps the move so the text stays inside its scrollable range and adds a
 * square-root-damped step to the anchored position.
 */
using UnityEngine;
using UnityEngine.UI; //UIを使用するのに必要 
using UnityEngine.EventSystems;
public class ContentText : MonoBehaviour
{
    private Text txt;
    Vector3 dragBeginPos;
    RectTransform rectTrans;
    private float TextHeight => txt.preferredHeight;
    private void Start() {
        txt = GetComponent<Text>();
        rectTrans = GetComponent<RectTransform>();
    }
    public void onDragStart(BaseEventData data) {
        PointerEventData ped = data as PointerEventData;
        if (ped.pointerCurrentRaycast.gameObject == null || ped.pointerCurrentRaycast.gameObject.name != "ContentTextPanel") {
            return;
        }
        // Stored relative to the text's position so onDrag can compare it with a pointer offset
        // measured the same way after the text has moved.
        dragBeginPos = pressedPos(ped) - this.transform.position;
    }
    private Vector3 pressedPos(PointerEventData pointerData) {
        float distance;
        distance = pointerData.pointerPressRaycast.distance;
        Vector2 ppp = pointerData.pointerPressRaycast.screenPosition;
        Vector3 position = pointerData.pressEventCamera.ScreenToWorldPoint(new Vector3(ppp.x, ppp.y, distance));
        return position;
    }
    private float getPanelHeight(GameObject panel) {
        return panel.GetComponent<RectTransform>().rect.height;
    }
    /// <summary>
    /// Keeps only the part of the move along the text's up axis and replaces its size with the
    /// square root, keeping the sign, so a 100-unit pull gives a 10-unit step. The 2D parameter
    /// drops z.
    /// </summary>
    private Vector2 calcMoveVec(Vector2 dir) {
        float y = Vector3.Dot(dir, this.transform.up);

        float moveY = Mathf.Sqrt(Mathf.Abs(y));
        if (y < 0) {
            moveY = -moveY;
        }
        return new Vector2(0, moveY);
    }
    private Vector2 nextStep(GameObject panel, Vector3 dir) {
        var pos = rectTrans.anchoredPosition;
        float nextY;
        nextY = pos.y;

        float textHeight = TextHeight;
        float panelheight = getPanelHeight(panel);
        // The anchored y may range from 0 up to the text height minus the panel height.
        float scrollableArea = textHeight - panelheight;

        // Trims the move so it stops at either end. With y at 100, a range of 300 and a pull of
        // 250, next is 350, the excess 50 is removed and the step becomes sqrt(200), about 14.
        float next = nextY + dir.y;
        if (next < 0) {
            dir.y -= next;
        } else if (next > scrollableArea) {
            float scaled = next - scrollableArea;
            dir.y -= scaled;
        }

        if (dir == Vector3.zero) {
            return Vector3.zero;
        }

        return calcMoveVec(dir);

    }
    public void onDrag(BaseEventData data) {
        PointerEventData ped = data as PointerEventData;
        if (ped.pointerCurrentRaycast.gameObject == null
                || ped.pointerCurrentRaycast.gameObject.name != "ContentTextPanel") {
            return;
        }

        float panelHeight = getPanelHeight(ped.pointerCurrentRaycast.gameObject);
        // Text shorter than its panel has nothing to scroll.
        if (TextHeight < panelHeight) {
            return;
        }
        float distance;
        distance = ped.pointerCurrentRaycast.distance;
        Vector2 ppp = ped.pointerCurrentRaycast.screenPosition;
        Vector3 position = ped.pressEventCamera.ScreenToWorldPoint(new Vector3(ppp.x, ppp.y, distance));

        Vector3 now = position - this.transform.position;
        Vector3 direct = now - dragBeginPos;

        rectTrans.anchoredPosition += nextStep(ped.pointerCurrentRaycast.gameObject, direct);
    }
}
