/*
 * Runs one level: it builds the level configuration from the player's selected point, starts the
 * background, tasks and spawners, and moves through speed stages as the role travels. The stage
 * index selects that stage's map speed, obstacle, bomb and jewel formations and spawn intervals,
 * and each interval is divided by the current map speed. During play it counts time spent at the
 * screen edges and the jewels and props collected, and reports them to TaskSpawner as task
 * progress. Awake must run first, because Start, Init and the distance setter all read pointAble.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 游戏控制类
/// </summary>
public class GameController : MonoBehaviour {
	//单例
	public static GameController controller;
	Point point;
	public PointAble pointAble;//关卡对象配置类
	//游戏运行参数
	float roleDistance;//总行程
	/// <summary>
	/// Current stage index into every per-stage array of pointAble; it starts at 0 and only grows.
	/// </summary>
	int iStage;

	int gameExp;
	////玩家获得参数
	int taskImPropNum;//玩家获取的即时任务道具数量

	//玩家获得的游戏道具
	Dictionary<int,int> propDic;

	//玩家角色对象
	RoleObj roleObj;

	//玩家在左右两侧停留的时间
	float leftTime;
	float rightTime;

	//总共跳跃的晶核数量
	float jewelNumO;
	float jewelNumS;
	float jewelNumT;
	float qingtianjuNum;
	float feixingNum;

	void Awake () {
		// Sets the static instance that other scripts reach through GameController.controller.
		controller = this;

		Time.timeScale = 1f;//时间更改为正常流动
		// Fills pointAble before Start, which reads its speed array.
		GetPoint();

		//初始化玩家的即时任务道具id
		if (PlayerInfo.Info.GetPlayer ().isOpenTaskIm == 1) {
			TaskSpawner.spawn._TaskImPropId = PlayerInfo.Info.GetPlayerTaskImId ();
		}
		propDic = new Dictionary<int, int> ();
	}

	IEnumerator Start () {
		//创建背景图
		BackgroundSpawner.spawn.GribMapCreate ();
		//背景图移动速度
		SetMapMoveSpeed ();
		MapMove.map._Move = true;

		//初始化角色对象
		roleObj = GameObject.FindGameObjectWithTag ("role").GetComponent<RoleObj> ();

		//任务设置
		TaskSpawner.spawn.AddTaskOm(6,1);
		TaskSpawner.spawn.AddMainTask (1, 1);

		JewelSpawner.spawn.LoadJewelPrefab ();
		SoundController.controller.BgSoundPlay ("ingame");

		// Keeps the loading screen up for two seconds before removing it.
		yield return new WaitForSeconds (2f);
		UIController.ui.RemoveLoad ();

		UmengManager.getInstance().SetPointDeg();
		UmengManager.getInstance().AddLevelDegNew(0,pointAble.PointBossValue,pointAble.PointId);
	}
	public void Init(){
		//障碍物初始化
		SetGribCD();
		GribSpawner.spawn.CreateGribObjs ();

		//炸弹CD
		SetBombCD ();

		//晶核CD
		SetJewelCD ();
	}

	void Update () {
		// Time accumulates every frame the role is 2.6 units or more from centre; the left total
		// is sent as task 1 and the right as task 12.
		if (roleObj.transform.position.x <= -2.6f) {
			leftTime += Time.deltaTime;
		}
		if (roleObj.transform.position.x >= 2.6f) {
			rightTime += Time.deltaTime;
		}
	}

	void SetMapMoveSpeed(){
		float speed=pointAble.PointSpeed [iStage];
		MapMove.map._Speed = speed;
	}
	/// <summary>
	/// 设置gribCd
	/// </summary>
	void SetGribCD(){
		// Intervals shrink as speed grows: a configured 4 at speed 2 gives 2.
		float cd=pointAble.PointGribCd[iStage]/MapMove.map._Speed;
		GribSpawner.spawn._GribCd = cd;
	}

	//获取gribId
	public int GetGribFormationId(){
		// Random.Range with int bounds excludes the upper bound, so every entry can be drawn; the
		// stage list must not be empty.
		int index = Random.Range (0, pointAble.PointGrib [iStage].Count);
		return pointAble.PointGrib [iStage] [index];
	}
	public int GetBombFormationId(){
		int index = Random.Range (0, pointAble.PointBomb [iStage].Count);
		return pointAble.PointBomb [iStage] [index];
	}

	/// <summary>
	/// 设置jewel cd
	/// </summary>
	void SetJewelCD(){
		float cd=pointAble.PointJewelCd[iStage]/MapMove.map._Speed;
		JewelSpawner.spawn._JewelCd = cd;
		JewelSpawner.spawn.AgainInvoke ();
	}
	//获取jewelId
	public int GetJewelId(int count){
		//随机类型
		if (count == 1) {
			int index = RandJewelMay ();
			// PointJewelMay may have more entries than PointJewel, so the index is clamped to the
			// last jewel.
			if (index >= pointAble.PointJewel [iStage].Count) {
				index = pointAble.PointJewel [iStage].Count - 1;
			}
			return pointAble.PointJewel [iStage] [index];
		} else {
			//同类型
			List<int> list=RandJewelMayO();
			int index = Random.Range (0, list.Count);
			return list [index];
		}
	}
	/// <summary>
	/// 在晶核概率区间内随机
	/// </summary>
	/// <returns>The jewel may.</returns>
	int RandJewelMay(){
		int index = 0;
		// PointJewelMay holds ascending cumulative thresholds out of 100: with 30, 70, 100, a roll
		// of 50 falls in (30, 70] and gives index 1. A roll above the last threshold leaves index
		// 0.
		int roll = UnityEngine.Random.Range (1, 101);
		for (int i = 0; i < pointAble.PointJewelMay [iStage].Count; i++) {
			if (i == 0 && roll <= pointAble.PointJewelMay [iStage] [i]) {
				index = i;
				break;
			} else {
				if (i != 0 && 
					roll > pointAble.PointJewelMay [iStage] [i-1]
					&& roll <= pointAble.PointJewelMay [iStage] [i]) {
					index = i;
					break;
				}
			}
		}
		return index;
	}
	List<int> RandJewelMayO(){
		List<int> list=new List<int> ();
		for(int i=0;i<pointAble.PointJewel[iStage].Count;i++){
			int jewelId=pointAble.PointJewel [iStage] [i];
			JewelBase jewelBase=JewelBaseManager.getInstance().GetJewelBaseById(jewelId);
			// Only group 0 jewels qualify; GetJewelId needs at least one of them in the stage.
			if (jewelBase.JewelGroup==0) {
				list.Add (jewelId);
			}
		}
		return list;
	}

	void SetBombCD(){
		float cd=pointAble.PointBombCd[iStage]/MapMove.map._Speed;
		GribSpawner.spawn._BombCd = cd;
		GribSpawner.spawn.AgainBombInvoke (false);
	}

	public float _RoleDistance{
		set{
			//玩家未开始游戏
			if (roleObj.GetReady () < 2) {
				return;
			}

			roleDistance += value;
			// At most one stage is advanced per call, even if the added value crosses several
			// thresholds. Because iStage can reach PointStage.Length, the speed, CD and formation
			// arrays need one more entry than PointStage.
			if (iStage < pointAble.PointStage.Length && roleDistance > pointAble.PointStage [iStage]) {
				iStage++;
				//背景地图速度调整
				SetMapMoveSpeed ();

				//当前没在boss战内
				if (!Timer.timer.isBoss) {
					//障碍CD调整
					SetGribCD ();
					GribSpawner.spawn.AgainInvoke ();

					//炸弹cd调整
					SetBombCD ();

					//晶核速度调整
					SetJewelCD ();
				}
			}
		}
		get{
			return roleDistance;
		}
	}


	void GetPoint(){
		// Raw point fields are converted into typed arrays and lists through Utils; the boss and
		// text fields are copied as they are.
		point = PointManager.getInstance ().GetPointById (PlayerInfo.Info._PointId);

		pointAble = new PointAble ();
		pointAble.PointId = point.PointId;
		pointAble.PointName = point.PointName;
		pointAble.PointBg = Utils.PointToPointAbleInt (point.PointBg);
		pointAble.PointView = Utils.PointToPointAbleInt (point.PointView);
		pointAble.PointStage = Utils.PointToPointAbleFloat (point.PointStage);
		pointAble.PointSpeed = Utils.PointToPointAbleFloat (point.PointSpeed);
		pointAble.PointGrib = Utils.PointToPointAbleList (point.PointGrib);
		pointAble.PointGribCd = Utils.PointToPointAbleFloat (point.PointGribCd);
		pointAble.PointBomb = Utils.PointToPointAbleList (point.PointBomb);
		pointAble.PointBombCd = Utils.PointToPointAbleFloat (point.PointBombCd);
		pointAble.PointJewel = Utils.PointToPointAbleList (point.PointJewel);
		pointAble.PointJewelMay = Utils.PointToPointAbleList (point.PointJewelMay);
		pointAble.PointJewelCd = Utils.PointToPointAbleFloat (point.PointJewelCd);

		pointAble.PointBossName = point.PointBossName;
		pointAble.PointBossValue = point.PointBossValue;
		pointAble.PointBossId = point.PointBossId;
		pointAble.PointReward = point.PointReward;
		pointAble.PointBossDesc = point.PointBossDesc;
		pointAble.PointDesc = point.PointDesc;
	}

	/// <summary>
	/// 游戏结束时将游戏中的全部对象设置为不可用
	/// </summary>
	public void RemoveObj(){
		//移除晶核
		JewelSpawner.spawn.DisableJewel();
		//移除障碍物
		GribSpawner.spawn.DisableGrib();

		GribSpawner.spawn.DisableBomb ();

		//投掷物
		BulletManager.bulletManager.DisableBullet();

		//顶部闪现
		RoleEffectSpawner.spawner.CreateRoleEffect (5001, "1");
	}

	/// <summary>
	/// 增长本局经验
	/// </summary>
	/// <value>The game exp.</value>
	public int _GameExp{
		set{
			// The setter adds rather than assigns: _GameExp = 5 raises the total by 5.
			gameExp += value;
		}
		get{
			return gameExp;
		}
	}
	/// <summary>
	/// 获得道具数量
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="num">Number.</param>
	public void AddGameProp(int type,int num){
		// Counts are summed per prop type; prop 6020 also updates the wing counter on screen.
		if (propDic.ContainsKey (type)) {
			propDic [type] += num;
		} else {
			propDic [type] = num;
		}
		if(type==6020){
			//更新机翼状态
			UIController.ui.AddWingPropCount(num);
		}
	}

	//获得即时任务道具数量
	public void AddTaskImProp(int propId,int num){
		// Only the prop matching the current instant task counts; others are ignored.
		if (TaskSpawner.spawn._TaskImPropId == propId) {
			taskImPropNum += num;
			UIController.ui.SetTaskImValue (num);
		}
	}
	/// <summary>
	/// 将当前玩家获取的即时任务道具数量发送给任务管理器
	/// </summary>
	public void SendTaskImPropNum(){
		TaskSpawner.spawn.AddTaskIm (taskImPropNum);
	}

	/// <summary>
	/// 添加跳跃任务的晶核数量
	/// </summary>
	/// <param name="type">晶核的类型</param>
	public void AddJewelNum(int type){
		// Types other than 1, 2, 3, 13 and 14 are not counted.
		if (type == 1) {
			jewelNumO ++;
		} else if (type == 2) {
			jewelNumS ++;
		} else if (type == 3) {
			jewelNumT ++;
		} else if (type == 13) {
			qingtianjuNum ++;
		} else if (type == 14) {
			feixingNum ++;
		}
	}

	/// <summary>
	/// 发送跳跃任务
	/// </summary>
	public void SendTaskOmPropNum(){
		TaskSpawner.spawn.AddTaskOm(1,leftTime);
		TaskSpawner.spawn.AddTaskOm (12,rightTime);
		TaskSpawner.spawn.AddTaskOm(2,jewelNumO);
		TaskSpawner.spawn.AddTaskOm(4,jewelNumS);
		TaskSpawner.spawn.AddTaskOm(7,jewelNumT);
		TaskSpawner.spawn.AddTaskOm (13,qingtianjuNum);
		TaskSpawner.spawn.AddTaskOm (14,feixingNum);

		// Maps prop ids to task types: 6005 to 3, 6006 to 5, 6007 to 8, 6003 to 9 and 6004 to 10;
		// other props are not reported.
		foreach (KeyValuePair<int, int> pair in propDic) {
			if (pair.Key == 6005) {
				TaskSpawner.spawn.AddTaskOm (3, pair.Value);
			} else if (pair.Key == 6006) {
				TaskSpawner.spawn.AddTaskOm (5, pair.Value);
			} else if (pair.Key == 6007) {
				TaskSpawner.spawn.AddTaskOm (8, pair.Value);
			} else if (pair.Key == 6003) {
				TaskSpawner.spawn.AddTaskOm (9, pair.Value);
			} else if (pair.Key == 6004) {
				TaskSpawner.spawn.AddTaskOm (10, pair.Value);
			}
		}
	}

	//玩家获得的晶核信息和图标
	List<PlayerJewel> playerJewelList = new List<PlayerJewel> ();
	public struct PlayerJewel{
		public string iconName;
		public string name;
	}

	public void AddPlayerJewel(string iconname, string name){

		// Recreates the list if it was set to null, as InsertPlayerJewel also does.
		if (playerJewelList == null) {
			playerJewelList = new List<PlayerJewel> ();
		}

		PlayerJewel pj;
		pj = new PlayerJewel ();
		pj.iconName = iconname;
		pj.name = name;

		playerJewelList.Add (pj);
	}

	public void InsertPlayerJewel(int index, string iconname, string name){

		if (playerJewelList == null) {
			playerJewelList = new List<PlayerJewel> ();
		}

		PlayerJewel pj;
		pj = new PlayerJewel ();
		pj.iconName = iconname;
		pj.name = name;

		// List.Insert throws if index is negative or greater than the count.
		playerJewelList.Insert (index,pj);
	}

	public List<PlayerJewel> GetPlayerJewelList(){
		// Returns the live list, so changes made by callers change this controller's record.
		return this.playerJewelList;
	}

	public PlayerJewel GetPlayerJewel(int index){
		return this.playerJewelList [index];
	}

	//游戏结束
	public void GameEnd(){
		//根据场景中设置的对象做限制行为
		controller.RemoveObj ();
		GribSpawner.spawn.StopCoroutines ();
		roleObj.CancelShoot ();

		StartCoroutine (MapNoMove ());
	}
	IEnumerator MapNoMove(){
		roleObj.RoleBeforeEnd ();
		// The role runs its pre-end behaviour for three seconds while the map still scrolls; then
		// the map stops and RoleEnd runs.
		yield return new WaitForSeconds(3f);
		MapMove.map._Move = false;
		roleObj.RoleEnd ();
	}

}
