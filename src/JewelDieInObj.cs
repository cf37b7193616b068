/*
 * Floating "+N" score text. Init places it, sets the scale to zero, resets the timer and sets iSta
 * to 1. Update then grows it by 0.1 per frame up to scale 1 and lifts it 1 unit per second. After
 * 1 second, Disable unparents it, moves it to (-1000, -1000) and sets iSta to 0, which GetSta
 * reports so callers can tell whether it is in use.
 */
using UnityEngine;

public class JewelDieInObj : MonoBehaviour
{
    private Vector3 disablePos = new Vector3(-1000, -1000, 0);
    private TextMesh textMesh;
    private int iSta;
    private float t_time;

    private void Awake()
    {
        textMesh = transform.GetComponent<TextMesh>();
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (iSta == 1)
        {
            t_time += Time.deltaTime;
            if (transform.localScale.x < 1f)
            {
                // The growth is per frame, not per second, so full size is reached after about ten
                // frames whatever the frame rate.
                transform.localScale += Vector3.one * 0.1f;
            }
            transform.localPosition += Vector3.up * Time.deltaTime;
            if (t_time > 1F)
            {
                Disable();
            }
        }
    }

    public void Init(int integral, Vector3 pos, Transform par)
    {
        iSta = 1;
        t_time = 0;
        textMesh.text = "+" + integral;
        transform.localScale = Vector3.zero;
        transform.position = pos;
    }

    public int GetSta()
    {
        return iSta;
    }

    private void Disable()
    {
        iSta = 0;
        transform.SetParent(null);
        transform.position = disablePos;
    }
}
