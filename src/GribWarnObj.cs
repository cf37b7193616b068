/*
 * A warning marker that Init attaches to a parent and marks shown, state 1. While shown, Update
 * checks its screen position; more than 7 pixels below the bottom, Disable detaches it, parks it
 * at (-1000, -1000), sets state 0 and disables the script.
 */
using UnityEngine;

public class GribWarnObj : MonoBehaviour {

    int iState;//0为未显示     1为显示

    readonly Vector3 disablePos = new Vector3(-1000, -1000, 0);  //禁用坐标

    public void Init(Transform par)
    {
        enabled = true;
        transform.SetParent(par);
        iState = 1;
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
        }
    }


    void Update () {
        if(iState == 1)
        {
            OutScreenBot();
        }
	}

    void OutScreenBot()
    {
        Vector3 point = Camera.main.WorldToScreenPoint(transform.position);
        if (point.y < -7f && gameObject.activeSelf)
        {
            Disable();
        }
    }

    public void Disable()
    {
        // Does nothing unless state is 1, so a second call has no effect.
        if (iState == 1)
        {
            transform.SetParent(null);
            iState = 0;
            transform.position = disablePos;
            enabled = false;
        }
    }
}
