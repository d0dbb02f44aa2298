using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace MELVOLIO
{
    /// <summary>
    /// Horizontal list of LayoutListItem entries built from ItemData. One entry is focused and the
    /// row scrolls to center it; a click on another entry focuses it, a click on the focused entry
    /// reports its index to the Setup callback.
    /// </summary>
    public class UIListHorizontalLayout : MonoBehaviour
    {
        /// <summary>Prefab of one entry.</summary>
        public LayoutListItem itemPrefab;

        /// <summary>The row the entries are parented to; it is moved to scroll.</summary>
        public RectTransform content;

        /// <summary>Distance between two entries, in canvas units.</summary>
        public float spacing = 300f;

        /// <summary>Fires with the index of each newly focused entry (SelectMissionMenu.FocusedOnIndex).</summary>
        public IntEvent onFocused = new IntEvent();

        private readonly List<LayoutListItem> items = new List<LayoutListItem>();
        private Action<int> callback;
        private int focusedIndex = -1;

        /// <summary>
        /// Replaces the entries with one per data item, in order.
        /// </summary>
        public void Setup(List<ItemData> data, Action<int> callback)
        {
            Clear();
            this.callback = callback;
            for (int i = 0; i < data.Count; i++)
            {
                LayoutListItem item = Instantiate(itemPrefab) as LayoutListItem;
                item.gameObject.SetActive(true);
                Vector2 pos = new Vector2(i * spacing, 0f);
                item.ListPosition = pos;
                RectTransform rt = item.GetComponent<RectTransform>();
                if (rt != null)
                {
                    if (content != null)
                    {
                        item.SetParent(content);
                    }
                    rt.anchoredPosition = pos;
                }
                else if (content != null)
                {
                    item.transform.SetParent(content, false);
                }
                items.Add(item);
                item.Setup(i, data[i], ItemClicked);
            }
        }

        /// <summary>
        /// Shows the list focused on index (clamped to the entries).
        /// </summary>
        public void Show(int index)
        {
            gameObject.SetActive(true);
            focusedIndex = -1;
            Focus(index);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Clear()
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null)
                {
                    Destroy(items[i].gameObject);
                }
            }
            items.Clear();
            focusedIndex = -1;
        }

        private void ItemClicked(int index)
        {
            if (index != focusedIndex)
            {
                Focus(index);
            }
            else if (callback != null)
            {
                callback(index);
            }
        }

        private void Focus(int index)
        {
            if (items.Count == 0)
            {
                return;
            }
            index = Mathf.Clamp(index, 0, items.Count - 1);
            if (content != null)
            {
                content.anchoredPosition = new Vector2(-index * spacing, content.anchoredPosition.y);
            }
            for (int i = 0; i < items.Count; i++)
            {
                items[i].OnFocus(i == index);
                // Entries left of the focused one slide one way, those right of it the other.
                items[i].SetSlideDirection(Mathf.Sign(i - index) * (i == index ? 0f : 1f));
                items[i].TransformChanged();
            }
            focusedIndex = index;
            onFocused.Invoke(index);
        }
    }
}
