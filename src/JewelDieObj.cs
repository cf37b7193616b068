/*
 * Plays a one-shot sprite-frame effect at a given position, then parks the object far away for
 * reuse. Init resets the frame index, sets state 1 and starts the frame coroutine. After the last
 * frame, state returns to 0, which callers read through GetState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JewelDieObj : MonoBehaviour {

    public Sprite[] sprite;
    private int iSprite = 0;
    private SpriteRenderer render;

    private int iState = 0;

    private Vector3 disablePos = new Vector3(-1000, -1000, 0);

    void Awake()
    {
        render = transform.GetComponent<SpriteRenderer>();
    }

    public void Init(Vector3 pos)
    {
        transform.position = pos;
        iSprite = 0;
        iState = 1;
        StartCoroutine(SpriteChange());
    }
    IEnumerator SpriteChange()
    {

        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            render.sprite = sprite[iSprite];
            iSprite++;
            if (iSprite >= sprite.Length)
            {
                iState = 0;
                this.transform.position = disablePos;
                break;
            }
        }
    }

    public int GetState() {
        return iState;
    }
}
