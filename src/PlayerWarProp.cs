/*
 * Serializable container for a list of WarProp entries. Its RequireComponent attributes name the
 * data manager components, from GunManager to BossSpeakManager, while the class itself holds only
 * warPropList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GunManager))]
[RequireComponent(typeof(HpBaseManager))]
[RequireComponent(typeof(JewelBaseManager))]
[RequireComponent(typeof(RoleBaseManager))]
[RequireComponent(typeof(PointManager))]
[RequireComponent(typeof(PropManager))]
[RequireComponent(typeof(PlayerBaseManager))]
[RequireComponent(typeof(SkillManager))]
[RequireComponent(typeof(FlyGunManager))]
[RequireComponent(typeof(NpcGunManager))]
[RequireComponent(typeof(TaskManager))]
[RequireComponent(typeof(NameManager))]
[RequireComponent(typeof(CheckInManager))]
[RequireComponent(typeof(RankManager))]
[RequireComponent(typeof(ShopManager))]
[RequireComponent(typeof(MaskManager))]
[RequireComponent(typeof(BossSpeakManager))]
public class PlayerWarProp {
	public List<WarProp> warPropList;

}
