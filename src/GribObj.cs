/*
 * Holds a sprite and an integer state for a pooled object whose parent is what moves. Setting
 * _State re-enables the script, Update then zeroes the state once the parent drops below the
 * screen's bottom, and GribDisable zeroes it, parks the parent at local (-1000, -1000) and
 * disables the script.
 */
using UnityEngine;

public class GribObj : MonoBehaviour {

    SpriteRenderer render;

    int iState;
    string spritePath = "Textures/Grib/";
    Transform parent;

    readonly Vector3 disablePos = new Vector3(-1000, -1000, 0);  //禁用坐标

    //初始化
    void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        parent = transform.parent;
    }

    void Start () {
	}
	
	void Update () {
        OutScreenBot();
    }


    //设置图片
    public void SetSprite(Sprite pSprite)
    {
        enabled = true;
        render.sprite = pSprite;

        Vector3 spriteSize = transform.GetComponent<SpriteRenderer>().sprite.bounds.size;
    }

    public int _State
    {
        get
        {
            return iState;
        }
        set
        {
            iState = value;
            enabled = true;
        }
    }


    //离开屏幕
    void OutScreenBot()
    {
        Vector3 point = Camera.main.WorldToScreenPoint(parent.transform.position);
        if (point.y < -0.7 && gameObject.activeSelf)
        {
            iState = 0;
        }
    }



    //生命消失,　重置状态
    public void GribDisable()
    {
        iState = 0;
        parent.transform.localPosition = disablePos;
        enabled = false;
    }
}
