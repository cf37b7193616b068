/*
 * Shows a short message that grows in from zero scale, stays about a second and then destroys
 * itself. While game time runs, a coroutine animates it and then calls the optional callback. When
 * Time.timeScale is 0, Update animates it on real time instead, and the callback is not called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITip : MonoBehaviour {
    /// <summary>
    /// Real-time mark of the last growth step; the one-second close timer is measured from it.
    /// </summary>
    private float t_real;

    public void Init(string str, UnityAction func = null)
    {
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;
        transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        transform.GetComponent<RectTransform>().localScale = Vector3.zero;
        Transform mid = transform.Find("mid/value");
        mid.GetComponent<Text>().text = str;
        // WaitForSeconds uses scaled time and would never finish while paused, so the coroutine
        // only starts when timeScale is not 0.
        if (Time.timeScale!= 0)
        {
            StartCoroutine(DelayClose(func));
        }
    }

    private void Update()
    {
        if (Time.timeScale == 0)
        {
            UpdateTip();
        }
    }

    void UpdateTip()
    {
        
        // Grows by 0.1 after each 0.01 real seconds or more; t_real stops updating once full scale
        // is reached, so the tip closes a little over a second later.
        if (Time.realtimeSinceStartup - t_real >= 0.01f)
        {
            transform.localScale += Vector3.one * 0.1f;
            if (transform.localScale.x >= 1.0f)
            {
                transform.localScale = Vector3.one;
            }
            else
            {
                t_real = Time.realtimeSinceStartup;
            }
        }
        if (Time.realtimeSinceStartup - t_real > 1.0f)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator DelayClose(UnityAction func)
    {
        transform.localScale = Vector3.zero;
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            transform.localScale += Vector3.one * 0.1f;
            if (transform.localScale.x >= 1.0f)
            {
                transform.localScale = Vector3.one;
                break;
            }
        }
        yield return new WaitForSeconds(1);
        if (func != null)
        {
            func();
        }
        Destroy(gameObject);
    }
}
