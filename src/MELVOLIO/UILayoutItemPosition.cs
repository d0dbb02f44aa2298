/*
 * Slides a list item's anchored position from its list slot toward that slot plus slide times a
 * direction. SetDir fixes the start and the target and raises onBegin, and then a caller sets the
 * position for each t from 0 to 1 through SetFloatT.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVOLIO
{
    public class UILayoutItemPosition : MonoBehaviour
    {
        public Vector2 slide;
        public RectTransform transf;
        public UnityEvent onBegin;
        public UnityEvent onStop;
        public LayoutListItem layoutItem;
        public NormProgressTime progress;

        protected Vector2 startPos;
        protected Vector2 targetPos;

        public void Setup()
        {
            startPos = layoutItem.ListPosition;
        }

        public void SetDir(float dir)
        {
            startPos = layoutItem.ListPosition;
            // For example, with slide (100,0) and dir -1, a start of (0,0) gives a target of
            // (-100,0), and t 0.5 puts the item at (-50,0).
            targetPos = startPos + slide * dir;
            onBegin.Invoke();
        }

        public void SetFloatT(float t)
        {
            transf.anchoredPosition = Vector2.Lerp(startPos, targetPos, t);
        }
    }

}
