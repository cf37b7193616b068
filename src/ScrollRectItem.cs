/*
 * Base list item for a ScrollRectEx: setting Index stores it and moves the item to the local
 * position the scroller returns for that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectItem : MonoBehaviour
{
    public ScrollRectEx _scroller;
    public int _index;

    public virtual int Index
    {

        get
        {
            return _index;
        }
        set
        {
            _index = value;
            transform.localPosition = _scroller.GetPosition(_index);

        }

    }
    public virtual void CreateItem()
    {

    }
    public ScrollRectEx Scroller
    {

        set { _scroller = value; }
    }
}
