/*
 * Recycles a fixed pool of items in a scroll view. Each item sits in a slot given by its index.
 * When the first visible slot changes, the content grows or shrinks by one cell. Items that
 * scrolled off one end then move viewCount slots to the other end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollRectTest : MonoBehaviour {
	public enum Arrangement{
		Horizontal,
		Vertical
	}
	public Arrangement _movement;

	public bool isInitStar;
	public RectTransform _content;
	public ScrollRect _scrollRect;

	public List<ScrollRectExTest> _itemList;

	private int _dataCount;
	[Range(0,100)] 
	public int cellPadiding = 5;
	public int cellWidth = 500;
	public int cellHeight = 100;//item高度
	
	[Range(0,20)]
	public int viewCount = 6;
	
	
	/// <summary>
	/// -1 lets the first InitData run; after that it holds the first visible slot.
	/// </summary>
	private int _index=-1;
	
	// Use this for initialization
	void Start () {
		if(isInitStar){
			// The content starts exactly viewCount cells long before the items are placed.
			DataCount = viewCount;
			Init();
		}
	}
	

	public void Init(){
		_index=-1;
		
		_content.anchoredPosition=Vector2.zero;
		// Clearing listeners first keeps a repeated Init from registering OnValueChange twice.
		_scrollRect.onValueChanged.RemoveAllListeners();
		_scrollRect.onValueChanged.AddListener(OnValueChange);
		InitData ();
	}

	void InitData(){
		if(_index!=0){
			_index=0;
			for (int i = _index; i < _itemList.Count; i++) {
				CreateItem(i);
			}	
		}
	}
	public void OnValueChange(Vector2 pos){
		Debug.Log("pos======"+pos);
		int index=GetPosIndex();
		Debug.Log("index======"+index);		
		// Dragging past the start gives -1 and is ignored.
		if(_index != index && index>-1){			
			if(index>_index){
				DataCount+=1;
			}else{
				DataCount-=1;
			}

			_index=index;
			// With viewCount 6 and items 0 to 5, moving to index 1 sends item 0 to slot 6, and
			// moving back to 0 returns it to slot 0.
			for(int i=_itemList.Count;i>0;i--){	
				if(_itemList[i-1].Index<index){
					_itemList[i-1].Index+=viewCount;

				}else if(_itemList[i-1].Index>=index+viewCount){
					_itemList[i-1].Index-=viewCount;
				}
			}
		}

	}
	void CreateItem(int index){
		ScrollRectExTest item=_itemList[index];
		if(item!=null){
			item.Scroller=this;
			item.Index=index;
		}
	}
	int GetPosIndex(){
		switch ( _movement ) {
		case Arrangement.Horizontal:
			// Content moves left as it scrolls, so x is negative. With width 500 and padding 5, x
			// = -1010 gives 2.
			return Mathf.FloorToInt(_content.anchoredPosition.x / -(cellWidth+cellPadiding));
		case Arrangement.Vertical:
			// With height 100 and padding 5, y = 210 gives 2.
			return Mathf.FloorToInt(_content.anchoredPosition.y / (cellHeight+cellPadiding));
		default:
			return 0;
		}
	}
	public Vector3 GetPosition(int i){
		switch ( _movement ) {
		case Arrangement.Horizontal:
			return new Vector3(i*(cellWidth+cellPadiding), 0, 0);
		case Arrangement.Vertical:
			return new Vector3(0, -i*(cellHeight+cellPadiding), 0);
		default:
			return Vector3.zero;
		}
	}
	public int DataCount
	{
		get { 
			return _dataCount; 
		}
		set
		{
			_dataCount = value;
			UpdateTotalWidth();
		}
	}
	void UpdateTotalWidth(){
		switch ( _movement ) {
		case Arrangement.Horizontal:
			// Allows n cells and n-1 gaps; for example, 6 cells of 100 with padding 5 give 625.
			_content.sizeDelta=new Vector2(cellWidth*_dataCount + (cellPadiding*(_dataCount-1)), _content.sizeDelta.y);
			break;
		case Arrangement.Vertical:
			_content.sizeDelta=new Vector2(_content.sizeDelta.x, cellHeight*_dataCount + (cellPadiding*(_dataCount-1)));
			break;
		}
		
	}
	
	void OnDestroy () {
		
	}
}
