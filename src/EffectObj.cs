/*
 * Shows an effect at a given position for 0.05 seconds, then parks it at (-1000, -1000) and
 * disables it; getEffectState reports 1 while running and 0 once parked.
 */
using UnityEngine;
using System.Collections;

public class EffectObj : MonoBehaviour {

    public enum EffectState
    {
        IDE,
        RUN,
    };

    EffectState effectState;

    readonly Vector3 disablePos = new Vector3(-1000, -1000, 0);


    void Start () {
	}

    public void Init(Vector3 pos)
    {
        enabled = true;
        effectState = EffectState.RUN;
        transform.position = pos;
        StartCoroutine(EffectDisable());
    }


    public int getEffectState()
    {
        return (int)effectState;
    }

    IEnumerator EffectDisable()
    {
        yield return new WaitForSeconds(0.05f);
        effectState = EffectState.IDE;
        gameObject.transform.position = disablePos;
        enabled = false;
    }
}
