/*
 * A list entry that fills its optional icon, title, message and background from an ItemData and
 * reports clicks to its owner through a callback that carries its index. It also turns focus
 * changes, slide directions and transform resets into UnityEvents for other components, such as
 * UILayoutItemPosition, to react to. Focus events fire only when the focus state really changes,
 * and slide events fire only when useSlidePosition is set.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVOLIO
{
    public class LayoutListItem : MonoBehaviour
    {
        public Image icon;
        public Image background;
        public Text title;
        public Text message;

        public UnityEvent onFocusOn;
        public UnityEvent onFocusOff;

        /// <summary>
        /// Raised with the value given to SetSlideDirection, but only while useSlidePosition is
        /// true.
        /// </summary>
        public FloatEvent onSlideDir;

        public UnityEvent onSelected;
        public UnityEvent onSetup;

        public UnityEvent onResetTransform;

        /// <summary>
        /// Both the callback and index are stored by Setup, so OnClick does nothing before Setup
        /// has run.
        /// </summary>
        protected Action<int> callbackClicked;

        protected int index;

        public bool useSlidePosition;

        protected bool isFocused;
        public bool IsFocused
        {
            get
            {
                return isFocused;
            }
        }

        /// <summary>
        /// The slot position set by the list owner, which UILayoutItemPosition reads as the start
        /// point of a slide.
        /// </summary>
        protected Vector2 listPosition;
        public Vector2 ListPosition
        {
            get
            {
                return listPosition;
            }
            set
            {
                listPosition = value;
            }
        }

        /// <summary>
        /// Reapplied in SetParent because RectTransform.SetParent keeps the world scale by default,
        /// which can change localScale under a differently scaled parent.
        /// </summary>
        public Vector3 startScale = Vector3.one;

        public virtual void Setup(int index, ItemData data, Action<int> callback)
        {
            this.index = index;
            callbackClicked = callback;
            if (icon)
            {
                icon.sprite = data.sprite;
            }

            if (title)
            {
                title.text = data.title;
            }

            if (message)
            {
                message.text = data.message;
            }

            // The background keeps its prefab colour unless the data asks for a colour and a
            // background Image is assigned.
            if (data.setBgColor && background)
            {
                background.color = data.color;
            }
            // Listeners run only after every field has been filled, so they see the final content.
            onSetup.Invoke();
        }

        public void SetParent(RectTransform rtransf)
        {
            RectTransform myT = GetComponent<RectTransform>();
            myT.SetParent(rtransf);
            myT.localScale = startScale;
        }


        public void TransformChanged()
        {
            onResetTransform.Invoke();
        }



        public virtual void OnClick()
        {
            if (callbackClicked != null)
            {
                callbackClicked(index);
            }
        }

        public void OnFocus(bool isOn)
        {
            // This guard stops repeated events, so two calls to OnFocus(true) raise onFocusOn
            // once.
            if (isFocused != isOn)
            {
                if (isOn)
                {
                    onFocusOn.Invoke();
                }
                else
                {
                    onFocusOff.Invoke();
                }
            }

            isFocused = isOn;
        }

        public void SetSlideDirection(float d)
        {
            if (useSlidePosition)
            {
                onSlideDir.Invoke(d);
            }
        }
    }
}
