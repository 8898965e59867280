/*
 * Moves a ScrollRect's content to points on the map, either at once or through a coroutine tween,
 * and keeps a Scrollbar and the ScrollRect in sync in both directions. Awake records the content's
 * starting local position. Its x value is the bound for horizontal targets, which are clamped to
 * plus or minus that x with y forced to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// для чего:
/// принимает в себя ScrollRect и перемещает по нему карту мира миссий
/// 
/// сам скрипт висит на игровом объекте события где будет использован плавный переход
/// </summary>
public class Scroll : MonoBehaviour
{
    [Space]
    [SerializeField]
    private ScrollRect scrollRect;
    [Space]
    [SerializeField]
    private Scrollbar scrollbar;
    [Space]
    [SerializeField]
    private Vector3 offset;

    [HideInInspector]
    private float scrollRectBaseLenght;
    [HideInInspector]
    private Vector3 scrollRectBasePosition;

    public ScrollRect ScrollRect { get { return scrollRect; } set { scrollRect = value; } }
    public Scrollbar Scrollbar { get { return scrollbar; } set { scrollbar = value; } }
    public Vector3 Offset { get { return offset; } set { offset = value; } }
    public float ScrollRectBaseLenght { get { return scrollRectBaseLenght; } set { scrollRectBaseLenght = value; } }
    public Vector3 ScrollRectBasePosition { get { return scrollRectBasePosition; } set { scrollRectBasePosition = value; } }

    void Awake()
    {
        ScrollRectBasePosition = scrollRect.content.transform.localPosition;
        // The stored length is just the starting x, and both ScrollTo(Vector3) and MoveToTarget
        // clamp against it.
        ScrollRectBaseLenght = scrollRect.content.transform.localPosition.x;
    }

    #region ScrollToValue

    public void ScrollToBase()
    {
        ScrollRect.content.transform.localPosition = ScrollRectBasePosition;
    }

    public void ScrollTo(RectTransform targetTransform)
    {
        if (ScrollRect.horizontal)
        {
            // Divides the target's local coordinate by half the content size plus Offset and
            // clamps the result to 0..1. For example, x 300 with a width of 1000 and an offset of
            // 0 gives 0.6.
            ScrollRect.horizontalNormalizedPosition = Mathf.Clamp((targetTransform.localPosition.x / ((ScrollRect.content.sizeDelta.x / 2) + Offset.x)), 0f, 1f);
        }
        if (ScrollRect.vertical)
        {
            ScrollRect.verticalNormalizedPosition = Mathf.Clamp((targetTransform.localPosition.y / ((ScrollRect.content.sizeDelta.y / 2) + Offset.y)), 0f, 1f);
        }
    }

    public void ScrollTo(Vector3 targetPosition)
    {
        // Sets the position directly with no animation, and y always becomes 0.
        ScrollRect.content.transform.localPosition = new Vector2(Mathf.Clamp(targetPosition.x, -ScrollRectBaseLenght, ScrollRectBaseLenght), 0f);
    }
    #endregion
    #region MoveTo  
    public void MoveTo(RectTransform targetTransform)
    {
        // Stopping the running coroutines cancels any earlier tween, so two tweens never fight
        // over the content position.
        StopAllCoroutines();
        // Converts the target's world position into the content's local space before it is passed
        // on as the tween target.
        StartCoroutine(MoveToTarget(ScrollRect.content.transform.InverseTransformPoint(targetTransform.position)));
    }

    public void MoveTo(Vector3 targetPosition)
    {
        StopAllCoroutines();
        StartCoroutine(MoveToTarget(targetPosition));
    }

    IEnumerator MoveToTarget(Vector3 targetPosition)
    {
        Vector3 tempBasePosition = ScrollRect.content.transform.localPosition;
        Vector3 tempTargetPosition = new Vector2(Mathf.Clamp(targetPosition.x, -ScrollRectBaseLenght, ScrollRectBaseLenght), 0f);

        float tempTime = 0;

        // tempTime grows by 5 per second, so the lerp reaches the target after about 0.2 s. Lerp
        // clamps t at 1, which makes the position equal the target and ends the loop.
        while (ScrollRect.content.transform.localPosition != tempTargetPosition)
        {
            ScrollRect.content.transform.localPosition = Vector3.Lerp(tempBasePosition, tempTargetPosition, tempTime);
            tempTime += Time.deltaTime * 5;
            yield return null;
        }
    }
    #endregion

    #region ValueChangedListeners
    public void OnScrollRectValueChanged(Vector2 value)
    {
        // Each listener checks the other component for null. If both axes are enabled, the
        // vertical value is written last and wins.
        if (Scrollbar != null)
        {
            if (ScrollRect.horizontal)
            {
                Scrollbar.value = value.x;
            }
            if (ScrollRect.vertical)
            {
                Scrollbar.value = value.y; ;
            }
        }

    }

    public void OnScrollbarValueChanged(float value)
    {
        if (ScrollRect != null)
        {
            if (ScrollRect.horizontal)
            {
                ScrollRect.horizontalNormalizedPosition = value;
            }
            if (ScrollRect.vertical)
            {
                ScrollRect.verticalNormalizedPosition = value;
            }
        }
    }
    #endregion
}
