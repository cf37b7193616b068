/*
 * Keeps the camera's x near the object tagged "role" and animates its orthographic size and a
 * shake on request. Each frame Update picks one of three fixed targets from the role's x and eases
 * the camera toward it. ToMaxSize, ToMinSize and GameEnd start coroutines that step the size until
 * a limit is reached.
 */
using UnityEngine;
using System.Collections;

public class CameraObj : MonoBehaviour{

    RoleObj roleObj;
    bool bMove;

    /// <summary>
    /// Targets keep z at -10 so the camera stays in front of the 2D scene; only x changes, by half
    /// a unit either side.
    /// </summary>
    Vector3 leftVec = new Vector3(-0.5f, 0, -10);
    Vector3 midVec = new Vector3(0, 0, -10);
    Vector3 rightVec = new Vector3(0.5f, 0, -10);
    Vector3 vec = new Vector3(0, 0, -10);

    float speed = 2;

    Camera camera;
    Animation anim;

    float minSize = 6.4f;
    float maxSize = 7.6f;

    void Awake()
    {
        camera = transform.GetComponent<Camera>();
        anim = transform.GetComponent<Animation>();
    }

    void Start()
    {
        roleObj = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();
    }

    void Update()
    {
        if (roleObj == null)
        {
            return;
        }

        if (roleObj.transform.position.x < -1f)
        {
            bMove = true;
            vec = leftVec;
        }
        else if (roleObj.transform.position.x > -1f && roleObj.transform.position.x < 1f)
        {
            bMove = true;
            vec = midVec;
        }
        else
        {
            bMove = true;
            vec = rightVec;
        }

        if (bMove)
        {
            // MoveTowards moves at most 2 units per second, so going from -0.5 to 0.5 takes half a
            // second.
            transform.position = Vector3.MoveTowards(transform.position, vec, speed * Time.deltaTime);
        }
    }

    public void ToMaxSize()
    {
        StartCoroutine(ChangeSize(0.02f));
    }

    public void ToMinSize()
    {
        StartCoroutine(ChangeSize(-0.02f));
    }


    /// <summary>
    /// s is added after each wait of at least 0.01 seconds, so 6.4 to 7.6 at 0.02 takes 60 steps.
    /// The max check runs first, so a size above 7.6 snaps to 7.6 even when shrinking.
    /// </summary>
    IEnumerator ChangeSize(float s)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            camera.orthographicSize += s;
            if(camera.orthographicSize >= maxSize)
            {
                camera.orthographicSize = maxSize;
                break;
            }

            if(camera.orthographicSize <= minSize)
            {
                camera.orthographicSize = minSize;
                break;
            }
        }
    }

    public void GameEnd()
    {
        StartCoroutine(EndChangeSize());
    }

    //游戏结束
    IEnumerator EndChangeSize()
    {
        // Not clamped: from 7.6 it takes 92 steps of 0.05 and stops on the first size at or below
        // 3.
        while (true)
        {
            yield return new WaitForSeconds(0.01f);
            camera.orthographicSize -= 0.05f;

            if (camera.orthographicSize <= 3)
            {
                break;
            }
        }
    }

    //镜头抖动
    public void CameraJitter()
    {
        anim.Play("camera_jitter");
    }
}
