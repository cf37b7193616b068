/*
 * Base screen component whose Init receives the type passed when a screen is shown.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public virtual void Init(int type = 1)
    {

    }
}
