/*
 * Draws a sprite as a line between target1 and target2, visible only while both of their sprite
 * renderers are enabled. Each visible frame it sits at their midpoint, stretches along x with
 * their distance and turns along the segment using GetAngle.
 */
using UnityEngine;

public class FlyBulletLineObj : MonoBehaviour {

    public Transform target1;
    public Transform target2;

    SpriteRenderer render1;
    SpriteRenderer render2;
    SpriteRenderer render;

    float dis;

    void Awake()
    {
        render = transform.GetComponent<SpriteRenderer>();
        render1 = target1.GetComponent<SpriteRenderer>();
        render2 = target2.GetComponent<SpriteRenderer>();
    }

	void Start () {
        float angle = GetAngle(target2.position, target1.position);
        float angle2 = GetAngle(target1.position, target2.position);
    }
	
	void Update () {
        // The renderer is toggled only when its state has to change, and a hidden line skips all
        // layout below.
        if (!render1.enabled || !render2.enabled)
        {
            if (render.enabled)
            {
                render.enabled = false;
            }
        }

        if (render1.enabled && render2.enabled && !render.enabled)
        {
            render.enabled = true;
        }


        if (!render.enabled)
        {
            return;
        }

        transform.localPosition = (target2.localPosition + target1.localPosition) * 0.5f;

        dis = Vector3.Distance(target2.position, target1.position);

        // x scale is the distance times 100/7, so targets 0.7 units apart give a scale of 10.
        transform.localScale = new Vector3(dis *100 / 7, 1, 1);

        float angle = GetAngle(target2.position, target1.position);

        // GetAngle measures from up; subtracting 90 lays the sprite's x axis along the segment.
        angle -= 90;

        transform.localEulerAngles = new Vector3(0, 0, angle);
    }


    /// <summary>
    /// Angle in degrees from a to b, measured from up with counterclockwise taken as positive, with
    /// axis cases handled apart to avoid dividing by zero.
    /// </summary>
    float GetAngle(Vector3 a,Vector3 b)
    {
        b.x -= a.x;
        b.y -= a.y;

        float addAngle = 0;

        if (b.x == 0 && b.y == 0)
        {
            return 0;
        }
        if (b.x > 0 && b.y > 0)
        {
            addAngle = 0;
        }
        else if (b.x > 0 && b.y == 0)
        {
            return -90;
        }
        else if (b.x > 0 && b.y < 0)
        {
            addAngle = 180;
        }
        else if (b.x == 0 && b.y < 0)
        {
            return 180;
        }

        else if (b.x < 0 && b.y < 0)
        {
            addAngle = -180;
        }
        else if (b.x < 0 && b.y == 0)
        {
            return 90;
        }
        else if (b.x < 0 && b.y > 0)
        {
            addAngle = 0;
        }

        // b of (1, 1) gives 45 and returns -45; (1, -1) gives -45 + 180 and returns -135; (-1, -1)
        // gives 45 - 180 and returns 135. Straight up matches no branch and returns 0 through Atan
        // of 0.
        float angle = Mathf.Atan(b.x / b.y) * Mathf.Rad2Deg + addAngle;

        return -angle;
    }
}
