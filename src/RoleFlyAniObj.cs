/*
 * Plays the roleFly sprite frames forward at about 12 frames per second when PlayAnimation starts.
 * Once 35% of the given duration remains, it plays them in reverse. Update counts the time down
 * and starts the reverse playback once.
 */
using UnityEngine;
using System.Collections;

public class RoleFlyAniObj : MonoBehaviour {

    private Sprite[] flySprites;
    private SpriteRenderer render;
    float t_time = 0;
    float m_time = 0;
    int spriteIndex = 0;


    void Awake()
    {
        render = transform.GetComponent<SpriteRenderer>();
        flySprites = Resources.LoadAll<Sprite>("Textures/Effect/roleFly");
    }

    // Update is called once per frame
    void Update () {
        if (t_time > 0)
        {
            t_time -= Time.deltaTime;
            if (t_time <= m_time)
            {
                // m_time = -1 can never be reached while t_time > 0, so the reverse starts only
                // once per PlayAnimation.
                m_time = -1;
                spriteIndex = flySprites.Length - 1;
                // The forward playback stops first, so it no longer moves the shared frame index.
                StopAllCoroutines();
                StartCoroutine(PlayEndAnim());
            }
        }

	}

    public void PlayAnimation(float t)
    {
        t_time = t;
        // Sets the reverse point; for example, t = 2 gives m_time = 0.7, so the reverse starts
        // after 1.3 s.
        m_time = t_time * 0.35f;
        spriteIndex = 0;
        Debug.Log("t_time=" + t_time);
        // Stops any running forward or reverse sequence, so a new call restarts from frame 0.
        StopAllCoroutines();
        StartCoroutine(PlayBeginAnim());
    }

    /// <summary>
    /// 启动动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayBeginAnim()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.0833333333f);
            Debug.Log("lenght ===" + spriteIndex);
            render.sprite = flySprites[spriteIndex];
            spriteIndex++;
            if (spriteIndex >= flySprites.Length)
            {
                break;
            }
        }
    }

    IEnumerator PlayEndAnim()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.0833333333f);
            Debug.Log("endlenght ===" + spriteIndex);
            render.sprite = flySprites[spriteIndex];
            spriteIndex--;
            if (spriteIndex < 0)
            {
                break;
            }
        }
    }

}
