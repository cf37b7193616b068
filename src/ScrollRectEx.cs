using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Recycling vertical list on the ScrollRect of the same object: viewCount rows are made from the
/// _item template, and as the content scrolls the rows left behind take the indexes coming into
/// view. Rows at MaxCount or beyond are hidden.
/// </summary>
public class ScrollRectEx : MonoBehaviour
{
    public ScrollRectItem _item;

    public int MaxCount;
    public int viewCount = 6;
    public int spacing = 5;

    /// <summary>
    /// Told the first shown index each time it changes.
    /// </summary>
    public Action<int> GetIndex;

    private ScrollRect _scrollRect;
    private RectTransform _content;
    private List<ScrollRectItem> _itemList = new List<ScrollRectItem>();
    private float _itemHeight;
    private int _count;
    private int _index;

    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _content = _scrollRect.content;
        _itemHeight = _item.GetComponent<RectTransform>().sizeDelta.y;

        _count = MaxCount;
        UpdateContentSize();
        for (int i = 0; i < viewCount; i++)
        {
            GameObject itemObj = Instantiate(_item.gameObject);
            itemObj.transform.SetParent(_content, false);
            ScrollRectItem item = itemObj.GetComponent<ScrollRectItem>();
            item.Scroller = this;
            _itemList.Add(item);
            SetItemIndex(item, i);
        }
    }

    void Start()
    {
        // Added here, after every Awake, because the screens clear this event in their Awake.
        _scrollRect.onValueChanged.AddListener(OnValueChange);
    }

    void Update()
    {
        // MaxCount can be set after the rows are made (the rank list sets it once its names have
        // loaded), so a changed count redraws the list.
        if (_count != MaxCount)
        {
            UpdateContent(MaxCount);
        }
        OnValueChange(_content.anchoredPosition);
    }

    public void OnValueChange(Vector2 pos)
    {
        int index = Mathf.FloorToInt(_content.anchoredPosition.y / (_itemHeight + spacing));
        if (index > MaxCount - viewCount)
        {
            index = MaxCount - viewCount;
        }
        if (index < 0)
        {
            index = 0;
        }
        if (index == _index)
        {
            return;
        }
        _index = index;
        // Each row keeps its slot in the window index..index+viewCount-1, so rows already in the
        // window stay and the others jump to the indexes coming into view.
        for (int i = 0; i < _itemList.Count; i++)
        {
            ScrollRectItem item = _itemList[i];
            int newIndex = index + ((item.Index - index) % viewCount + viewCount) % viewCount;
            if (newIndex != item.Index)
            {
                SetItemIndex(item, newIndex);
            }
        }
        if (GetIndex != null)
        {
            GetIndex(index);
        }
    }

    void SetItemIndex(ScrollRectItem item, int index)
    {
        if (index < MaxCount)
        {
            if (!item.gameObject.activeSelf)
                item.gameObject.SetActive(true);
            item.Index = index;
        }
        else
        {
            item._index = index;
            item.transform.localPosition = GetPosition(index);
            item.gameObject.SetActive(false);
        }
    }

    public Vector3 GetPosition(int i)
    {
        // Rows go down from the top of the content, so y is negative.
        return new Vector3(0, -i * (_itemHeight + spacing), 0);
    }

    /// <summary>
    /// Redraws every row at its current index.
    /// </summary>
    public void UpdateItem()
    {
        for (int i = 0; i < _itemList.Count; i++)
        {
            SetItemIndex(_itemList[i], _itemList[i].Index);
        }
    }

    /// <summary>
    /// Takes a new row count: resizes the content and redraws the rows.
    /// </summary>
    public void UpdateContent(int count)
    {
        MaxCount = count;
        _count = count;
        UpdateContentSize();
        OnValueChange(_content.anchoredPosition);
        UpdateItem();
    }

    void UpdateContentSize()
    {
        // n rows with n-1 gaps between them.
        _content.sizeDelta = new Vector2(_content.sizeDelta.x, Mathf.Max(0, _itemHeight * _count + spacing * (_count - 1)));
    }
}
