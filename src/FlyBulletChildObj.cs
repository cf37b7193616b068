/*
 * A sprite bullet that, when reset through setNewPosition, claims the nearest unclaimed live jewel
 * above it and flies along a fixed heading, striking the jewel once within 0.5 units. The claim
 * sits in the jewel's _FlyBulletChildObj field, so two child bullets never pick the same jewel,
 * and it is cleared on hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyBulletChildObj : MonoBehaviour {

    public Gun gun;
    public JewelObj target;
    Vector3 speedVec;

    SpriteRenderer render;


    void Awake()
    {
        render = transform.GetComponent<SpriteRenderer>();
    }

    void Start () {
	}
	
	void Update () {
        if (target != null && Vector3.Distance(target.transform.position,transform.position) < 0.5f)
        {
            // Clearing the claim before CutBlood lets another child bullet pick this jewel again.
            target._FlyBulletChildObj = null;
            target.CutBlood(gun);
            target = null;
            BulletDisable();
        }
        else
        {
            // With no target, this bullet flies straight up.
            transform.Translate(speedVec * gun.BulletSpeed*0.5f * Time.deltaTime);
        }
    }

    //初始化
    public void setNewPosition(Gun g)
    {
        target = null;
        render.enabled = true;
        gun = new Gun(g);

        FindTarget();
        transform.eulerAngles = Vector3.zero;
        if (target == null)
        {
            speedVec = Vector3.up;
        }
        else
        {
            speedVec = (target.transform.position - transform.position).normalized;
        }

        // speedVec.y is above 0 here, since targets must lie above and the fallback is straight
        // up, so the division is defined. For a normalized (1, 1), Atan gives 45 and the sprite
        // turns 45 degrees clockwise.
        float angle = Mathf.Atan(speedVec.x / speedVec.y) / Mathf.PI * 180;
        transform.Rotate(new Vector3(0,0, -angle));
    }

    //查找飘动目标
    void FindTarget()
    {
        float minDistance = 10000;
        Dictionary<int, List<JewelObj>>.Enumerator enumerator = JewelSpawner.spawn.JewelScriptDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            for (int i = 0; i < enumerator.Current.Value.Count; i++)
            {
                JewelObj tar = enumerator.Current.Value[i];
                int jewelState = tar.getJewelState();
                float distance = Vector3.Distance(tar.transform.position, transform.position);
                // State 0 jewels are skipped, as are jewels already claimed by another child
                // bullet.
                if (jewelState != 0 && tar._FlyBulletChildObj == null)
                {
                    if (tar.transform.position.y > transform.position.y && distance < minDistance)
                    {
                        target = tar;
                        minDistance = distance;
                    }
                }
            }
        }
        if (target != null)
        {
            target._FlyBulletChildObj = this;
        }
    }

    //生命消失,　重置状态
    public void BulletDisable()
    {
        StopAllCoroutines();
        render.enabled = false;
    }

}
