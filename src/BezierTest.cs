using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declares targets and point lists, but Start, Update and Init do nothing yet.
/// </summary>
public class BezierTest : MonoBehaviour
{

    Transform target;

    List<Vector3> pos = new List<Vector3>();

    List<Vector3> point = new List<Vector3>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init() 
    {

    }
}
