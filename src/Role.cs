/*
 * Serializable record of a role's type, 2D position and power.
 */
using UnityEngine;

[System.Serializable()]
public class Role
{
    //角色種類
    public int RoleType;
    //角色座標
    public Vector2 RolePosition;
    //角色威力(如果有角色效果的話)
    public int RolePower;
}
