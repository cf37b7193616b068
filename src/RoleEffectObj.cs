/*
 * Plays a sprite sequence on this object's SpriteRenderer at one frame per 1/12 second. Init
 * resets the state, picks a material and starts the SpriteChange coroutine, while Update counts
 * t_time down. In loop mode the coroutine wraps the frames until t_time reaches zero; otherwise it
 * stops after the last frame. Either way it ends through Disable, which hides the renderer and
 * clears the flag that GetRun reports.
 */
using UnityEngine;
using System.Collections;

public class RoleEffectObj : MonoBehaviour
{
    SpriteRenderer render;

    public Material material2600;
    public Material material2800;


    //目前素材的開始位置
    int iLength;
    //最大秀圖的位置
    int iMaxLength;
    //是否秀循環
    bool loop;
    //總時間
    float t_time = 0f;

    //素材列表
    Sprite[] sprite;

    //是否播放中，播放中不能重複呼叫
    bool bRun;
    void Awake()
    {
        render = transform.GetComponent<SpriteRenderer>();
    }
    void Start()
    {

    }

    /// <summary>
    /// layer 0 selects material2600, and any other value selects material2800. isLoop true loops
    /// until t runs out, and false plays the frames once.
    /// </summary>
    public void Init(Sprite[] pSprites,float t,int layer ,bool isLoop = true)
    {
        iLength = 0;      
        sprite = pSprites;
        t_time = t;
        iMaxLength = sprite.Length;
        loop = isLoop;
        render.enabled = true;
        bRun = true;

        if (layer == 0)
        {
            render.material = material2600;
        }
        else
        {
            render.material = material2800;
        }

       
        

        StartCoroutine(SpriteChange());
    }

    void Update()
    {
        if (t_time > 0f)
            t_time -= Time.deltaTime;
    }
    IEnumerator SpriteChange()
    {
        // An empty array throws here, since the first frame is shown before any wait.
        render.sprite = sprite[iLength];

        while (true)
        {
            yield return new WaitForSeconds(0.083333336f);
             
            if (loop && t_time <= 0f)
            {
                Disable();
                
                yield break;
            }
                    

            // Non-looping with 3 frames: frames 0, 1 and 2 show, then after the fourth wait
            // iLength is 3 and the effect ends, about 0.33 s in.
            iLength += 1;

            if (iLength >= iMaxLength && loop)
            {
                iLength = 0;
            }

            if (iLength >= iMaxLength)
            {
                Disable();
                
                yield break;
            }

            render.sprite = sprite[iLength];
        }
    }

    public void Disable()
    {
        render.enabled = false;

        bRun = false;

        StopAllCoroutines();
    }

    public bool GetRun()
    {
        return bRun;
    }
}
