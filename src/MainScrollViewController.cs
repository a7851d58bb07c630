/*
 * Drives a horizontal ScrollRect that pages between full-size child panels. On the first OnGUI
 * call it sizes every panel to this object's rect, lays the panels out left to right, widens the
 * content to their total width and records each panel's normalized scroll position. SetView then
 * tweens the scroll position to one of those stops. SetView needs that first OnGUI pass to have
 * run, since until then the list of stops is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guarantees a ScrollRect on this object, which Start fetches into mainScrollView_.
/// </summary>
[RequireComponent(typeof(ScrollRect))]

public class MainScrollViewController : MonoBehaviour
{
    [SerializeField]
    private RectTransform contentTransform;
    [SerializeField]
    private List<RectTransform> childPanelList = new List<RectTransform>();

    public ScrollRect mainScrollView_;
    /// <summary>
    /// Updated only by SetView; dragging the scroll view by hand does not change it.
    /// </summary>
    private int currentViewIndex_;
    private Coroutine moveScrollViewRoutine_;
    /// <summary>
    /// OnGUI can run several times per frame, and this flag limits the layout pass to the first
    /// call.
    /// </summary>
    private bool bReady = false;

    public List<float> viewNormalizedValueList = new List<float>();
    // Use this for initialization
    void Start()
    {
        mainScrollView_ = GetComponent<ScrollRect>();
    }

    public int GetViewCount()
    {
        return childPanelList.Count;
    }
    private float GetHorizontalNormalizedValue(int iIndex)
    {
        return 0;
    }

    public int GetCurrentView()
    {
        return currentViewIndex_;
    }

    public void SetView(int targetIndex)
    {
        print("TEST");
        currentViewIndex_ = targetIndex;
        MoveScrollView(0.5f, viewNormalizedValueList[targetIndex]);
    }


    public void MoveScrollView(float duration, float horizontalNormalizedValue)
    {
        // Any running tween is stopped first, so two coroutines never write the scroll position at
        // once.
        if(moveScrollViewRoutine_ != null)
        {
            StopCoroutine(moveScrollViewRoutine_);
            moveScrollViewRoutine_ = null;
        }
        print("TEST2");
        moveScrollViewRoutine_ = StartCoroutine(MoveScrollViewCoroutine(duration, horizontalNormalizedValue));
    }

    private static float easeInOutSine(float start, float end, float val)
    {
        end -= start;
        // A sine ease from start at val 0, through the midpoint at 0.5, to end at 1; with start 0
        // and end 1, val 0.5 gives 0.5.
        return -end / 2.0f * (Mathf.Cos(Mathf.PI * val / 1.0f) - 1.0f) + start;
    }

    IEnumerator MoveScrollViewCoroutine(float duration, float horizontalNormalizedValue)
    {

        print("duration : " + duration);
        float curTime = 0.0f;
        float curNormalizedValue = 0.0f;

        float baseScrollNormalizedValue = mainScrollView_.horizontalNormalizedPosition;
        if (duration != 0)
        {
            while (curTime <= duration)
            {
                curTime += Time.deltaTime;
                curNormalizedValue = easeInOutSine(baseScrollNormalizedValue, horizontalNormalizedValue, curTime / duration);
                mainScrollView_.horizontalNormalizedPosition = curNormalizedValue;
                yield return null;
            }
            // The last loop step can use a fraction a little above 1, so the exact target is set
            // at the end.
            mainScrollView_.horizontalNormalizedPosition = horizontalNormalizedValue;

        }
        else
        {
            mainScrollView_.horizontalNormalizedPosition = horizontalNormalizedValue;
        }
    }

    public void Rearrange()
    {
        RectTransform baseRectTransform = GetComponent<RectTransform>();

        foreach (RectTransform panelRectTransform in childPanelList)
        {

            panelRectTransform.sizeDelta = new Vector2(baseRectTransform.rect.width, baseRectTransform.rect.height);
        }
    }
    void OnGUI()
    {
        if(bReady == false)
        {
            bReady = true;
            Rearrange();
            // Refresh normalized value list
            {
                float valueAdd = 0;
                float baseWidthSum = 0;
                float contentSize = 0;

                for (int i = 0; i < childPanelList.Count; i++)
                {// Arrange panel position
                    childPanelList[i].pivot = new Vector2(0.0f, 0.5f);
                    childPanelList[i].anchoredPosition = new Vector2(contentSize, childPanelList[i].anchoredPosition.y);
                    contentSize += childPanelList[i].sizeDelta.x;
                }

                print("contentSize :" + contentSize);
                // Resize content
                mainScrollView_.content.sizeDelta = new Vector2(contentSize, mainScrollView_.content.sizeDelta.y);

                // When the viewport is one panel wide, subtracting one panel width leaves the
                // distance the content can scroll, which is the divisor for normalized positions.
                contentSize -= childPanelList[0].sizeDelta.x;

                for (int i = 0; i < childPanelList.Count; i++)
                {
                    //Add first view normalized value
                    viewNormalizedValueList.Add(valueAdd);

                    baseWidthSum += childPanelList[i].sizeDelta.x;
                    // With three panels 400 wide the content is 1200 and the divisor 800, so the
                    // list gets 0, 0.5 and 1; the value computed after the last panel is never
                    // added.
                    valueAdd = baseWidthSum / contentSize;
                }
            }
        }

    }
}
