using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's page dots: one marker per page, made from markerPrefab under this object; the
/// current page's marker takes currentColor, the others otherColor.
/// </summary>
public class PageMarker : MonoBehaviour
{
    public GameObject markerPrefab;
    public Color currentColor = Color.white;
    public Color otherColor = new Color(1f, 1f, 1f, 0.35f);

    private readonly List<GameObject> markers = new List<GameObject>();
    private int pages;

    /// <summary>
    /// Markers are kept and reused; the ones past the page count are hidden.
    /// </summary>
    public void Setup(int pages)
    {
        this.pages = pages;

        while (markers.Count < pages && markerPrefab != null)
        {
            var go = Instantiate(markerPrefab, transform);
            go.name = markerPrefab.name + markers.Count;
            markers.Add(go);
        }

        for (var i = 0; i < markers.Count; i++)
        {
            markers[i].SetActive(i < pages);
        }
    }

    public void SetPage(int page)
    {
        for (var i = 0; i < markers.Count && i < pages; i++)
        {
            var graphic = markers[i].GetComponent<Graphic>();

            if (graphic != null)
            {
                graphic.color = i == page ? currentColor : otherColor;
            }
        }
    }
}
