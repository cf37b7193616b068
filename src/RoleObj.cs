/*
 * Drives the player's tank during a round. Touch drags move the parent transform sideways, and
 * first touches step the start-up stage in iReady. 2D trigger hits with jewels, obstacles, bombs
 * and props are resolved here. Timed power-ups are float countdowns lowered by 0.02 on each 0.02 s
 * tick, through InvokeRepeating or coroutines. Because they share roleState, the map's _AddSpeed
 * and the camera size, the last effect to run out is the one that restores PLAYING, normal speed
 * and normal height. Awake must run before Start, since SetSprite reads roleBase and the guns are
 * only looked up in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every position change is applied to the parent transform, not to this one, so this sprite keeps
/// its local offset to the parent.
/// </summary>
public class RoleObj : GameTouch
{

	//主炮,副炮
	private GunObj mainGunObj;
	private GunObj sceGunObj;
	//坦克的动画对象
	private Animation anim;
	private Animator animator;
	private Camera camera;
	private CameraObj cameraObj;
	private SpriteRenderer bgRender;
	private AudioSource sound;

	/// <summary>
	/// Cached in Start and moved by dragging, by the raise and lower coroutines, and by RoleDie,
	/// RoleRelive and RoleEnd.
	/// </summary>
	private Transform parent;
	//坦克当前状态
	public enum RoleState{
		PLAYING,
		ANIMATION,
		SKILL,
		LOST,
		SUP
	}
	/// <summary>
	/// SUP blocks blood loss and makes obstacles break instead of ending the game. Turn animations
	/// never overwrite SUP, and EndAnimation leaves it in place.
	/// </summary>
	private RoleState roleState;
	private RoleBase roleBase;

	//磁铁
	private float t_citie;
	private float newt_citie;
	//火力
	private float t_huoli;
	private float newt_huoli;
	//冲锋
	private float t_chongfeng;
	private float newt_chongfeng;
	//双倍
	private float t_shuangbei;
	//炸弹
	private float t_tanlidun;
	//晴天柱
	private float t_qingtianzhu;

	/// <summary>
	/// Set to 6.2 in Start, which allows the parent an x range of -3.1 to 3.1.
	/// </summary>
	private float width;
	private float maxY = -3.3f;
	/// <summary>
	/// midY is the current rest height of the parent. RoleMoveUp raises it toward maxY in 0.1 steps
	/// and RoleMoveDown lowers it back to minY. From -4 to -3.3 takes about seven steps, or roughly
	/// 0.7 s.
	/// </summary>
	private float midY = -4;
	private float minY = -4;
	private float height;
	/**
	 * 1右，2左
	 */
	private int animationId;
	/// <summary>
	/// Set to 1 or 2 while the left or right button is held, and to 0 on release.
	/// </summary>
	private int iButton;
	/// <summary>
	/// Screen position of the previous touch event, so that each drag step moves the tank by the
	/// distance covered since that event only.
	/// </summary>
	private Vector2 oldTouch;

	/// <summary>
	/// Remaining life of each drone, keyed by its component. A value of 0 or less marks the drone
	/// as free.
	/// </summary>
	private Dictionary<FlyGunObj,float> flyGunChild;

	/// <summary>
	/// Start-up stage. At 0 or 1 a touch passes it to UIController.ui.GameStart, which returns the
	/// next value. At 2 the guns and GameController start and the value becomes 3. Anything above 2
	/// means the round is running.
	/// </summary>
	private int iReady;

	/// <summary>
	/// True while RoleFlyDelay runs. In that time only props reach the trigger handler, and most
	/// prop effects are skipped.
	/// </summary>
	private bool bFly;

	/// <summary>
	/// Handle of the running slow-motion restore, kept so that a new hit can restart the 0.2 s
	/// window.
	/// </summary>
	private Coroutine cutBloodBack;

	private WingGunObj leftWingObj;
	private WingGunObj rightWingObj;


	/// <summary>
	/// Both drones are registered with a time of 0, which makes them free for the first drone
	/// pickup. roleBase has to be loaded before SetSprite, which builds resource paths from its
	/// RoleType.
	/// </summary>
	void Awake(){
		anim = GetComponent<Animation>();
		animator = GetComponent<Animator>();
		camera = GameObject.Find("MainCamera").GetComponent<Camera>();
		cameraObj = GameObject.Find("MainCamera").GetComponent<CameraObj>();
		roleBase = PlayerInfo.Info.GetRoleBase(-1);
		FlyGunObj flyGunObj1 = transform.Find("FlyGun1").GetComponent<FlyGunObj>();
		FlyGunObj flyGunObj2 = transform.Find("FlyGun2").GetComponent<FlyGunObj>();
		flyGunChild = new Dictionary<FlyGunObj,float>();
		flyGunChild[flyGunObj1] = 0;
		flyGunChild[flyGunObj2] = 0;
		SetSprite();
		bgRender = transform.Find("bg").GetComponent<SpriteRenderer>();

		leftWingObj = transform.Find("leftwingGun").GetComponent<WingGunObj>();
		rightWingObj = transform.Find("rightwingGun").GetComponent<WingGunObj>();

		sound = transform.GetComponent<AudioSource>();
	}

	//初始化
	void Start () {
		animationId = 0;
		parent = transform.parent;
		roleState = RoleState.PLAYING;
		mainGunObj = transform.Find("MainGun").GetComponent<GunObj>();
		mainGunObj._Gun = PlayerInfo.Info.GetMainGun(-1);
		mainGunObj.Init();

		sceGunObj = transform.Find("SceGun").GetComponent<GunObj>();
		sceGunObj._Gun = PlayerInfo.Info.GetSceGun(-1);
		sceGunObj.Init();
		width = 6.2f;
	}


	/**
	 * 设置坦克模型
	 */
	public void SetSprite(){
		Sprite tankSprite = Resources.Load<Sprite>("Textures/Role/role_"+roleBase.RoleType);
		transform.GetComponent<SpriteRenderer>().sprite = tankSprite;
		Sprite tankBottomSprite = Resources.Load<Sprite>("Textures/RoleDow/"+roleBase.RoleType);
		transform.Find("flyEffect/bg").GetComponent<SpriteRenderer>().sprite = tankBottomSprite;
	}

	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){
	}

	/// <summary>
	/// Moves the parent far off-screen instead of deactivating it, so coroutines and invokes on
	/// this object keep running.
	/// </summary>
	public void RoleDie(){
		parent.position = new Vector3(-10000,-10000,0);
	}

	/// <summary>
	/// Puts the parent back at x 0 and at the current midY, which a charge may still have raised.
	/// </summary>
	public void RoleRelive(){
		parent.position = new Vector3(0,midY,0);
		bFly = false;
		animator.SetInteger("sta",0);
		StopCoroutine (RoleFlyDelay (0));
	}

	public int GetReady(){
		return iReady;
	}

	/// <summary>
	/// Touches are ignored while the round runs but is not in PLAYING, for example when paused. In
	/// the guide, playerMakeGuide 1 jumps straight from stage 0 to 2 and closes the mask after 1.5
	/// s. Because stage 2 is checked after the GameStart calls, one touch can move up a stage and
	/// start the round at once. The increment to 3 makes the start block run only once.
	/// </summary>
	public override void On_TouchStart (Gesture gesture)
	{
		//游戏暂停中
		if (iReady > 2 && Timer.timer.gameState != Timer.GameState.PLAYING) {
			return;
		}
		if(PlayerInfo.Info.GetPlayer().playerMakeGuide==1&&iReady==0){
			iReady = 2;
			StartCoroutine(DelayCloseMask());
		}
		oldTouch = gesture.position;
		//游戏未开始且不在游戏中
		if(iReady==0){
			iReady = UIController.ui.GameStart(iReady);
		}else if(iReady==1){//游戏开始且未开始移动
			
			iReady = UIController.ui.GameStart(iReady);
		}
		if(iReady==2){
			Timer.timer.gameState = Timer.GameState.PLAYING;
			
			mainGunObj.BulletBegin();
			sceGunObj.BulletBegin();
			GameController.controller.Init();
			
			iReady +=1;
		}
	}
	private IEnumerator DelayCloseMask(){
		yield return new WaitForSeconds (1.5f);
		UIController.ui.CloseMask ();
	}
	
	/// <summary>
	/// A one-finger drag moves the tank unless the game is paused, won or lost. The sign of
	/// deltaPosition.x chooses the turn animation, and animationId stops the same turn from
	/// replaying while the drag keeps its direction.
	/// </summary>
	public override void On_TouchDown (Gesture gesture)
	{
		if (iReady > 2 && Timer.timer.gameState != Timer.GameState.PLAYING) {
			return;
		}
		if(Timer.timer.gameState==Timer.GameState.WIN){
			return;
		}
		if(iReady>2&&Timer.timer.gameState==Timer.GameState.PLAYING){
			UIController.ui.WarPropClose();
		}
		if (gesture.touchCount == 1&&Timer.timer.gameState != Timer.GameState.LOST) {//单指点击
			float distance = gesture.position.x - gesture.startPosition.x;
			if(gesture.deltaPosition.x>0){
				if(animationId!=1){
					AnimationRight ();
					
				}
			}else if(gesture.deltaPosition.x<0){
				if(animationId!=2){
					AnimationLeft ();
					
				}
				
			}
			Vector3 worldPosOld = Camera.main.ScreenToWorldPoint(new Vector3(oldTouch.x,oldTouch.y,0));
			Vector3 worldPosNow = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x,gesture.position.y,0));
			
			oldTouch = gesture.position;
			Vector2 screenPosBefore = camera.WorldToScreenPoint(parent.position);
			// The world-space drag distance is scaled by 1.1. A 1-unit drag moves the tank 1.1
			// units, and from x 2.5 that would be cut to the 3.1 edge.
			parent.position += (worldPosNow-worldPosOld)*1.1f;
			// Clamping y between midY and midY pins the height, so dragging never changes it; only
			// the raise and lower coroutines do.
			parent.position = new Vector3(Mathf.Clamp(parent.position.x,-width*0.5f,width*0.5f),Mathf.Clamp(parent.position.y,midY,midY),0);
			Vector2 screenPosAfter = camera.WorldToScreenPoint(parent.position);
		}
		
	}
	
	public override void On_TouchUp (Gesture gesture)
	{
	}



	/**
	 * 坦克自右向左转向动画,区分是否可动画
	 */
	private void AnimationLeft(){
		if (roleState != RoleState.ANIMATION) {
			animationId = 2;
			anim.enabled=true;
			anim.Play("role_left");
			if(roleState!=RoleState.SUP){
				roleState = RoleState.ANIMATION;
			}
			AnimationState state = anim["role_left"];
			StartCoroutine(EndAnimation(state.length));
		}

	}

	/**
	 * 坦克自左向右转向动画,区分是否可动画
	 */
	private void AnimationRight(){
		if (roleState != RoleState.ANIMATION) {
			animationId = 1;
			anim.enabled=true;
			anim.Play("role_right");
			if(roleState!=RoleState.SUP){
				roleState = RoleState.ANIMATION;
			}
			AnimationState state = anim["role_right"];
			StartCoroutine(EndAnimation(state.length));
		}
	}
	/**
	 * 动画结束，状态更改
	 */
	IEnumerator EndAnimation(float t) {
		yield return new WaitForSeconds(t);
		if(roleState!=RoleState.SUP){
			roleState = RoleState.PLAYING;
		}
	}

	/**
	 * 坦克是否位于左侧边缘
	 */
	private bool getLeftPosition(){
		if (parent.position.x <= -width*0.5f) {
			return true;
		} else {
			return false;
		}
	}

	/**
	 * 坦克是否位于右侧边缘
	 */
	private bool getRightPosition(){
		if (parent.position.x >= width*0.5f) {
			return true;
		} else {
			return false;
		}
	}

	/**
	 * 坦克被子弹或其他物体碰撞，扣除血量
	 */
	public void CutRoleBlood(float num){
		if (roleState != RoleState.SUP) {
			UIController.ui.RoleCutBlood(num);
			if(Timer.timer.gameState==Timer.GameState.PLAYING){
				Time.timeScale = 0.5f;
				if(cutBloodBack!=null){
					StopCoroutine(cutBloodBack);
				}
				cutBloodBack = StartCoroutine(CutBloodBack());
			}
		}
	}

	/// <summary>
	/// Leaves timeScale untouched if the game has left PLAYING in the meantime.
	/// </summary>
	IEnumerator CutBloodBack() {
		yield return new WaitForSeconds(0.2f);
		if(Timer.timer.gameState==Timer.GameState.PLAYING){
			Time.timeScale = 1;
		}
	}


	/**
	 * 生成子弹
 */
	private void CreateShoot(){
		
		
	}



	//role碰撞时间
	private void OnTriggerEnter2D(Collider2D collision){
		if(bFly==true&&!collision.gameObject.name.Contains("prop")){
			return;
		}
		//宝石碰撞
		if(collision.gameObject.name.Contains("jewel")){
			JewelObj jewelObj = collision.gameObject.GetComponent<JewelObj>();

			//金刚不坏
			if(t_qingtianzhu<=0){
				float offsetX = collision.transform.position.x - transform.position.x;
				float offsetY = collision.transform.position.y - transform.position.y;

				if(jewelObj.jewel.JewelType==1111&&Mathf.Abs(offsetX)<1&&offsetY>0){
					UIController.ui.SetEffectTitle(2);
					mainGunObj.CancelBulletShot();
					sceGunObj.CancelBulletShot();
					roleState = RoleState.SUP;
					bgRender.enabled = true;

					animator.SetInteger("sta",2);
					RuntimeAnimatorController rac=animator.runtimeAnimatorController;
					// AnimatorRunTime gives the clip length, after which RoleAnimBack puts the
					// animator back to state 0.
					float toTime = AnimatorRunTime ("role_move_other");
					StartCoroutine(RoleAnimBack(toTime,"role_move_other"));
					StartCoroutine(GetQingtianzhu());
					jewelObj.JewelDisable(false,true);
					GameController.controller.AddJewelNum(13);
					TaskSpawner.spawn.AddMainTask(9,1);

					//碰撞
				}else if(t_tanlidun<=0){
					
					if(jewelObj){
						jewelObj.JewelDisable(true,true);
						GameController.controller.AddJewelNum(3);
						if(roleState!=RoleState.SUP){
							UIController.ui.RoleCutBlood(20f);
							cameraObj.CameraJitter();
							if(SoundController.controller._IsSound){
								AudioClip audioClip = SoundController.controller.GetAudioClip("crash");
								sound.clip = audioClip;
								sound.Play();
							}
						}
					}
					//弹力盾
				}else{
					jewelObj.PowerVec((jewelObj.transform.position-transform.position).normalized,30);
					GameController.controller.AddJewelNum(2);
				}
			}else{
				jewelObj.PowerVec((jewelObj.transform.position-transform.position).normalized,30);
				GameController.controller.AddJewelNum(2);
			}
			
			//障碍物碰撞
		}else if(collision.gameObject.name.Contains("grib")){
			
			GribObj gribObj = collision.gameObject.GetComponent<GribObj>();
			if(gribObj){
				//无敌消灭障碍物，否则role死亡
				if(roleState!=RoleState.SUP){
					Debug.Log("game over");
					Timer.timer.GameLost();
				}else{
					gribObj.GribDisable();
				}
			}
		}else if(collision.gameObject.name.Contains("bomb")){
			BombObj bombObj = collision.gameObject.GetComponent<BombObj>();
			if(bombObj){
				bombObj.BombDisable();
				if(roleState!=RoleState.SUP){
					Timer.timer.GameLost();
				}
			}
			//道具碰撞
		}else if(collision.gameObject.name.Contains("prop")){
			PropObj propObj = collision.gameObject.GetComponent<PropObj>();
			if(propObj){
				GameController.controller.AddTaskImProp(propObj.GetProp().PropId,propObj.GetPropNum());
				GameController.controller.AddGameProp(propObj.GetProp().PropType,propObj.GetPropNum());
				if(propObj.GetProp().PropType==6002){
					UIController.ui.SetMond(propObj.GetPropNum());
				}else if(propObj.GetProp().PropType==6001){
					UIController.ui.SetMoney(propObj.GetPropNum());
				}else if(propObj.GetProp().PropType==6003){//恢复现实值
					if(!bFly){
						AddBlood(propObj.GetProp());
					}
				}else if(propObj.GetProp().PropType==6004){//磁铁
					if(!bFly){
						AddCiTie(propObj.GetProp());
						UIController.ui.AddPropId(propObj.GetProp().PropId);
					}
					PropSpawner.spawn.AddPropValue(propObj.GetProp().PropType,propObj.GetPropNum());
					
				}else if(propObj.GetProp().PropType==6005){
					if(!bFly){
						AddHuoLi(propObj.GetProp());
						UIController.ui.AddPropId(propObj.GetProp().PropId);
					}
					PropSpawner.spawn.AddPropValue(propObj.GetProp().PropType,propObj.GetPropNum());
				}else if(propObj.GetProp().PropType==6006){
					if(!bFly){
						AddChongfeng(propObj.GetProp());
						UIController.ui.AddPropId(propObj.GetProp().PropId);
					}
					PropSpawner.spawn.AddPropValue(propObj.GetProp().PropType,propObj.GetPropNum());
					
				}else if(propObj.GetProp().PropType==6007){
					if(!bFly){
						AddWuRenJi(propObj.GetProp());
					}
				}else if(propObj.GetProp().PropType==6008){
					AddShuangbei(propObj.GetProp());
					PropSpawner.spawn.AddPropValue(propObj.GetProp().PropType,propObj.GetPropNum());
					UIController.ui.AddPropId(propObj.GetProp().PropId);
				}else if(propObj.GetProp().PropType==6009){
					GameController.controller._GameExp = int.Parse(propObj.GetProp().PropAdd);
				}
				propObj.PropDisable();
				if (!bFly) {
					string propAdd = propObj.GetProp ().PropAdd;
					// Prop handlers treat PropAdd as a number followed by one extra character and
					// cut that character off. An empty PropAdd would make Substring throw.
					string amount = propAdd.Substring (0, propAdd.Length - 1);
					RoleEffectSpawner.spawner.CreateRoleEffect (propObj.GetProp ().PropType, amount);
				}
			}
		}
	}

	/// <summary>
	/// Waits for the clip, then returns the animator to state 0. Only the end animation goes on to
	/// declare the win.
	/// </summary>
	private IEnumerator RoleAnimBack(float t,string name){
		yield return new WaitForSeconds(t);
		animator.SetInteger("sta",0);
		if(name=="role_move_end"){
			Timer.timer.GameWin();
		}
	}
	/**
	 * 获取动画时间
	 * */
	private float AnimatorRunTime(string name){
		RuntimeAnimatorController rac=animator.runtimeAnimatorController;
		AnimationClip[] clips=rac.animationClips;
		if(clips==null || clips.Length<=0)
			return 0f;
		foreach(AnimationClip clip in clips)
		{
			if(null!=clip && clip.name == name)
			{
				return clip.length;
			}
		}
		return 0F;
	}

	public bool GetBfly(){
		return bFly;
	}
	/// <summary>
	/// Does nothing while already flying. Otherwise it starts the jump animation and runs the
	/// flight in RoleFlyDelay.
	/// </summary>
	public void RoleFly(){
		if(!bFly){
			if(SoundController.controller._IsSound){
				AudioClip audioClip = SoundController.controller.GetAudioClip("flying");
				sound.clip = audioClip;
				sound.Play();
			}
			UIController.ui.SetEffectTitle(3);
			
			animator.SetInteger("sta",1);
			RuntimeAnimatorController rac=animator.runtimeAnimatorController;
			float toTime = AnimatorRunTime ("role_jump_new");
			StartCoroutine(RoleFlyDelay(toTime));
			GameController.controller.AddJewelNum(14);
			TaskSpawner.spawn.AddMainTask(10,1);
		}
		
	}
	/// <summary>
	/// Flight switches to the Default layer, adds 30 percent of the map speed and pauses both guns.
	/// Every 0.02 s it then pulls nearby props toward the tank, like the magnet does. Ending
	/// restores the "role" layer, sets the extra speed to 0, resumes the guns and reports a wing
	/// count of 0.
	/// </summary>
	IEnumerator RoleFlyDelay(float t){
		leftWingObj.Init();
		rightWingObj.Init();
		int newLayer=LayerMask.NameToLayer("Default");
		gameObject.layer = newLayer;
		
		MapMove.map._AddSpeed = MapMove.map._Speed*0.3f;
		
		mainGunObj.CancelBulletShot();
		sceGunObj.CancelBulletShot();
		bFly = true;
		// Pull radius. A prop at distance 4.9 with a non-zero _State is set to state 2 and aimed
		// at the tank, while one at 5.1 is left alone.
		float shiye = 5;

		AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
		while(true) {
			yield return new WaitForSeconds (0.02f);
			List<PropObj> ps = PropSpawner.spawn.GetAllPropObj ();
			for(int i=0;i<ps.Count;i++){
				PropObj prop = ps[i];
				int state = prop._State;
				float distance = Vector3.Distance(transform.position,prop.transform.position);
				if(state!=0&&distance<=shiye){
					prop._State=2;
					Vector3 toRole = transform.position-prop.transform.position;
					prop.SetNormalVec(toRole.normalized);
				}
			}
			animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
			// The IsName check keeps the loop running until the animator has actually entered the
			// jump state. Without it, a finished previous state with normalizedTime at or above 1
			// would end the flight at once. A revive clears bFly and ends the flight too.
			if (!bFly || animatorInfo.normalizedTime >= 1.00f && animatorInfo.IsName("role_jump_new")) {
				break;
			}
		}
		
		
		leftWingObj.WingGunDisable();
		rightWingObj.WingGunDisable();
		
		newLayer=LayerMask.NameToLayer("role");
		gameObject.layer = newLayer;
		
		bFly = false;
		MapMove.map._AddSpeed = 0;
		animator.SetInteger("sta",0);
		mainGunObj.AgainBulletShot();
		sceGunObj.AgainBulletShot();
		UIController.ui.AddWingPropCount(0);
	}
	
	
	/// <summary>
	/// Converts the trimmed PropAdd number into a fraction, so 30 becomes 0.3, before passing it to
	/// RoleAddBlood.
	/// </summary>
	void AddBlood(Prop p){
		
		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		UIController.ui.RoleAddBlood(float.Parse(amount)*0.01f);
	}
	
	/// <summary>
	/// The shield lasts 4 s plus any skill bonus; with a bonus of 1 that is 5 s, or 250 ticks.
	/// Extra map speed is only set when no other boost is active. When it ends and a charge is
	/// still running, SUP, speed, camera and height are left for the charge to restore.
	/// </summary>
	IEnumerator GetQingtianzhu(){
		t_qingtianzhu = 4;
		if(SkillSpawner.spawn!=null){
			t_qingtianzhu+=SkillSpawner.spawn._AddQingTianZhu;
		}
		RoleEffectSpawner.spawner.CreateRoleEffect(5006,t_qingtianzhu.ToString());
		
		float speedOld =MapMove.map._AddSpeed ;
		if(speedOld==0){
			MapMove.map._AddSpeed = 5;		
		}
		
		while(true){
			yield return new WaitForSeconds (0.02f);
			t_qingtianzhu-=0.02f;
			if(t_qingtianzhu<=0){
				bgRender.enabled = false;
				anim.Play("role_move_back");
				
				mainGunObj.AgainBulletShot();
				sceGunObj.AgainBulletShot();
				
				GameController.controller.RemoveObj();
				if(t_chongfeng<=0){
					roleState = RoleState.PLAYING;
					MapMove.map._AddSpeed = 0;		
					cameraObj.ToMinSize ();
					StartCoroutine(RoleMoveDown());
				}
				break;
			}
		}
	}
	
	
	
	/// <summary>
	/// Cancelling the running invoke first makes a second magnet reset the timer instead of running
	/// two countdowns.
	/// </summary>
	void AddCiTie(Prop p){
		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		
		t_citie = float.Parse(amount);
		if(SkillSpawner.spawn!=null){
			t_citie+=SkillSpawner.spawn._AddCitie;
		}
		
		CancelInvoke("UpdateCitie");
		InvokeRepeating("UpdateCitie",0,0.02f);
	}
	/// <summary>
	/// Fixed 2 s magnet plus skill bonus, used by RoleBeforeEnd. The argument is not read, and the
	/// tick method removes no UI icon.
	/// </summary>
	void AddCiTie(int type){
		t_citie = 2;
		if(SkillSpawner.spawn!=null){
			t_citie+=SkillSpawner.spawn._AddCitie;
		}
		InvokeRepeating("UpdateCiTieEnd",0,0.02f);
	}
	void UpdateCiTieEnd(){
		t_citie-=0.02f;
		float shiye = 5;
		List<PropObj> ps = PropSpawner.spawn.GetAllPropObj ();
		for(int i=0;i<ps.Count;i++){
			PropObj prop = ps[i];
			int state = prop._State;
			float distance = Vector3.Distance(transform.position,prop.transform.position);
			if(state!=0&&distance<=shiye){
				prop._State=2;
				Vector3 toRole = transform.position-prop.transform.position;
				prop.SetNormalVec(toRole.normalized);
			}
		}
		if(t_citie<=0){
			CancelInvoke("UpdateCiTieEnd");
		}
	}
	/**
	 * 磁铁效果
	 * */
	void UpdateCitie(){
		
		t_citie-=0.02f;
		float shiye = 5;
		List<PropObj> ps = PropSpawner.spawn.GetAllPropObj ();
		for(int i=0;i<ps.Count;i++){
			PropObj prop = ps[i];
			int state = prop._State;
			float distance = Vector3.Distance(transform.position,prop.transform.position);
			if(state!=0&&distance<=shiye){
				prop._State=2;
				Vector3 toRole = transform.position-prop.transform.position;
				prop.SetNormalVec(toRole.normalized);
			}
		}
		if(t_citie<=0){
			UIController.ui.RemovePropId(6004);
			CancelInvoke("UpdateCitie");
		}
		
		
	}
	//新手引导
	public void NewAddCiTie(int propId){
		Prop prop = PropManager.getInstance().GetPropById(propId);
		string propAdd = prop.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		RoleEffectSpawner.spawner.CreateRoleEffect(prop.PropType,amount);
		
		newt_citie = float.Parse(amount);
		if(SkillSpawner.spawn!=null){
			newt_citie+=SkillSpawner.spawn._AddCitie;
		}
		InvokeRepeating("NewUpdateCitie",0,0.02f);
	}
	void NewUpdateCitie(){
		if(iReady<2){
			return ;
		}
		newt_citie-=0.02f;
		float shiye = 5;
		List<PropObj> ps = PropSpawner.spawn.GetAllPropObj ();
		for(int i=0;i<ps.Count;i++){
			PropObj prop = ps[i];
			int state = prop._State;
			float distance = Vector3.Distance(transform.position,prop.transform.position);
			if(state!=0&&distance<=shiye){
				prop._State=2;
				Vector3 toRole = transform.position-prop.transform.position;
				prop.SetNormalVec(toRole.normalized);
			}
		}
		if(newt_citie<=0){
			CancelInvoke("NewUpdateCitie");
		}
	}
	//火力效果
	void AddHuoLi(Prop p){
		mainGunObj.SetShootChilds("2");
		
		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		t_huoli = float.Parse(amount);
		CancelInvoke("UpdateHuoLi");
		InvokeRepeating("UpdateHuoLi",0,0.02f);
	}
	void UpdateHuoLi(){
		t_huoli-=0.02f;
		if(t_huoli<=0){
			if(newt_huoli<=0){
				mainGunObj.SetShootChilds("1");
			}
			UIController.ui.RemovePropId(6005);
			CancelInvoke("UpdateHuoLi");
		}
		
		
	}
	/**
	 * 新手引导用
	 * */
	public void NewAddHuoLi(int propId){
		Prop prop = PropManager.getInstance().GetPropById(propId);
		mainGunObj.SetShootChilds("2");

		string propAdd = prop.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		RoleEffectSpawner.spawner.CreateRoleEffect(prop.PropType,amount);
		newt_huoli = float.Parse(amount);
		InvokeRepeating("NewUpdateHuoLi",0,0.02f);
	}
	void NewUpdateHuoLi(){
		if(iReady<2){
			return ;
		}
		newt_huoli-=0.02f;
		if(newt_huoli<=0){
			if(t_huoli<=0){
				mainGunObj.SetShootChilds("1");
			}
			CancelInvoke("NewUpdateHuoLi");
		}
		
		
	}
	/**
	 * 添加无敌
	 * */
	public void RoleWudi(){
		StartCoroutine(RoleWudiDelay());
	}
	
	/// <summary>
	/// Two seconds of SUP. It only returns to PLAYING if nothing has cleared SUP meanwhile and the
	/// shield is not running. A running charge sets SUP again on its next tick anyway.
	/// </summary>
	IEnumerator RoleWudiDelay(){
		roleState = RoleState.SUP;
		RoleEffectSpawner.spawner.CreateRoleEffect(6008,"2");
		yield return new WaitForSeconds (2);
		if(roleState==RoleState.SUP&&t_qingtianzhu<=0){
			roleState = RoleState.PLAYING;
		}
		
	}
	//添加冲锋效果
	void AddChongfeng(Prop p){
		if(SoundController.controller._IsSound){
			AudioClip audioClip = SoundController.controller.GetAudioClip("charge");
			sound.clip = audioClip;
			sound.Play();
		}
		cameraObj.CameraJitter();
		UIController.ui.SetEffectTitle(1);

		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		
		t_chongfeng = float.Parse(amount);
		if(SkillSpawner.spawn!=null){
			t_chongfeng+=SkillSpawner.spawn._AddWudi;
		}
		cameraObj.ToMaxSize ();
		StartCoroutine(RoleMoveUp());
		CancelInvoke("UpdateChongfeng");
		InvokeRepeating("UpdateChongfeng",0,0.02f);
	}
	void UpdateChongfeng(){
		t_chongfeng-=0.02f;
		if(roleState!=RoleState.SUP){
			roleState = RoleState.SUP;
			float speedOld =MapMove.map._AddSpeed ;
			if(speedOld==0){
				MapMove.map._AddSpeed = MapMove.map._Speed*0.5f;
			}
		}
		
		// The full restore runs only when neither the shield nor the guide charge is still active.
		// Otherwise the one that ends last does it.
		if(t_chongfeng<=0){
			if(t_qingtianzhu<=0&&newt_chongfeng<=0){
				roleState = RoleState.PLAYING;
				MapMove.map._AddSpeed = 0;
				cameraObj.ToMinSize ();
				StartCoroutine(RoleMoveDown());
			}
			UIController.ui.RemovePropId(6006);
			CancelInvoke("UpdateChongfeng");
		}
	}
	
	//新手引导
	public void NewAddChongfeng(int propId){
		Prop prop = PropManager.getInstance().GetPropById(propId);
		string propAdd = prop.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		RoleEffectSpawner.spawner.CreateRoleEffect(prop.PropType,amount);
		newt_chongfeng = float.Parse(amount);
		if(SkillSpawner.spawn!=null){
			newt_chongfeng+=SkillSpawner.spawn._AddWudi;
		}
		cameraObj.ToMaxSize ();
		StartCoroutine(RoleMoveUp());
		InvokeRepeating("NewUpdateChongfeng",0,0.02f);
	}
	void NewUpdateChongfeng(){
		if(iReady<2){
			return ;
		}
		newt_chongfeng-=0.02f;
		if(roleState!=RoleState.SUP){
			roleState = RoleState.SUP;
			float speedOld =MapMove.map._AddSpeed ;
			if(speedOld==0){
				MapMove.map._AddSpeed = MapMove.map._Speed*0.5f;
			}
		}
		
		if(newt_chongfeng<=0){
			
			if(t_qingtianzhu<=0&&t_chongfeng<=0){
				roleState = RoleState.PLAYING;
				MapMove.map._AddSpeed = 0;
				cameraObj.ToMinSize ();
				StartCoroutine(RoleMoveDown());
			}
			
			CancelInvoke("NewUpdateChongfeng");
		}
	}
	/**
	 * 坦克向上移动
	 * */
	IEnumerator RoleMoveUp(){
		while(true){
			yield return new WaitForSeconds (0.1f);
			midY +=0.1f;
			parent.position = new Vector3(parent.position.x,midY,parent.position.z);
			if(midY>=maxY){
				midY = maxY;
				parent.position = new Vector3(parent.position.x,midY,parent.position.z);
				break;
			}
		}
	}
	/**
	 * 坦克向下移动
	 * */
	IEnumerator RoleMoveDown(){
		while(true){
			yield return new WaitForSeconds (0.1f);
			midY -=0.1f;
			parent.position = new Vector3(parent.position.x,midY,parent.position.z);
			
			if(midY<=minY){
				midY = minY;
				parent.position = new Vector3(parent.position.x,midY,parent.position.z);
				break;
			}
		}
	}
	
	
	//添加无人机效果  有闪烁动画
	void AddWuRenJi(Prop p){
		if(PlayerInfo.Info.GetPlayer().playerFlyGunId ==0){
			return ;
		}
		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		FlyGunObj fly = null;
		float leastTime = 10000;
		foreach(var flyPair in flyGunChild){
			if(flyPair.Value<=0){
				flyGunChild[flyPair.Key] = float.Parse(amount);
				fly = flyPair.Key;
				leastTime = 0;
				break;
			}else{
				if(flyPair.Value<leastTime){
					fly = flyPair.Key;
					leastTime = flyPair.Value ;
				}
				
			}
			
		}
	
		fly.Init (PlayerInfo.Info.GetPlayer().playerFlyGunId);
		if(leastTime>0){
			// The busy drone starts over with the new time on the countdown it already runs.
			flyGunChild[fly] = float.Parse(amount);
		}else{
			StartCoroutine(UpdateWurenji(fly));
		}
	}
	/// <summary>
	/// Lowers this drone's time in the shared dictionary every 0.02 s and disables the drone once
	/// it reaches 0.
	/// </summary>
	IEnumerator UpdateWurenji(FlyGunObj flyGunObj){
		while(true){
			yield return new WaitForSeconds (0.02f);
			flyGunChild[flyGunObj] -= 0.02f;
			
			if(flyGunChild[flyGunObj]<=0){
				flyGunObj.FlyGunDisable();
				break;
			}
		}
	}
	
	//添加双倍
	void AddShuangbei(Prop p){
		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		t_shuangbei = float.Parse(amount);
		CancelInvoke("UpdateShuangbei");
		InvokeRepeating("UpdateShuangbei",0,0.02f);
	}
	void UpdateShuangbei(){
		t_shuangbei-=0.02f;
		
		if(t_shuangbei<=0){
			UIController.ui.RemovePropId(6008);
			CancelInvoke("UpdateShuangbei");
		}
	}
	
	//有闪烁动画
	void AddTanliDun(Prop p){
		string propAdd = p.PropAdd;
		string amount = propAdd.Substring(0,propAdd.Length-1);
		t_tanlidun = float.Parse(amount);
		CancelInvoke("UpdateTanliDun");
		InvokeRepeating("UpdateTanliDun",0,0.02f);
	}
	void UpdateTanliDun(){
		t_tanlidun-=0.02f;
		if(t_tanlidun<=0){
			UIController.ui.RemovePropId(6011);
			CancelInvoke("UpdateTanliDun");
		}
	}

	/**
	 * 获取双倍时间
	 * */
	public float GetShuangBeiTime(){
		return t_shuangbei;
	}

	/// <summary>
	/// Builds and plays a new legacy clip on each press, easing localRotation.z from its current
	/// value to 0.1 over 0.25 s. The curve drives a quaternion component, not an angle in degrees.
	/// </summary>
	public void ButtonADown(PointerEventData eventData){
		Debug.Log("LeftAcallback");
		Debug.Log("ttttt===="+eventData.clickTime);
		anim.enabled=true;
		AnimationClip clip = new AnimationClip();
		clip.legacy=true;
		AnimationCurve curve = AnimationCurve.Linear(0.0f,this.transform.localRotation.z,0.25f,0.1f);
		clip.SetCurve(string.Empty,typeof(Transform),"localRotation.z",curve);
		anim.wrapMode = WrapMode.Once;
		anim.AddClip(clip, "role_dy_left");
		anim.Play("role_dy_left");
		iButton = 1;
	}
	/// <summary>
	/// Eases localRotation.z back to 0 over 0.25 s, starting from wherever the tilt is now.
	/// </summary>
	public void ButtonAUp(PointerEventData eventData){
			anim.enabled=true;
			AnimationClip clip = new AnimationClip();
			clip.legacy=true;
			AnimationCurve curve = AnimationCurve.Linear(0.0f,this.transform.localRotation.z,0.25f,0.0f);
			clip.SetCurve(string.Empty,typeof(Transform),"localRotation.z",curve);
			anim.wrapMode = WrapMode.Once;
			anim.AddClip(clip, "role_dy_leftback");
			anim.Play("role_dy_leftback");
			iButton = 0;
	}
	/// <summary>
	/// Same as the left press but tilts toward -0.1.
	/// </summary>
	public void ButtonBDown(PointerEventData eventData){
		
		anim.enabled=true;
		AnimationClip clip = new AnimationClip();
		clip.legacy=true;
		AnimationCurve curve = AnimationCurve.Linear(0.0f,this.transform.localRotation.z,0.25f,-0.1f);
		clip.SetCurve(string.Empty,typeof(Transform),"localRotation.z",curve);
		anim.wrapMode = WrapMode.Once;
		anim.AddClip(clip, "role_dy_right");
		anim.Play("role_dy_right");
		iButton = 2;
	}
	/// <summary>
	/// Eases the right tilt back to 0 over 0.25 s.
	/// </summary>
	public void ButtonBUp(PointerEventData eventData){
		anim.enabled=true;
		AnimationClip clip = new AnimationClip();
		clip.legacy=true;
		AnimationCurve curve = AnimationCurve.Linear(0.0f,this.transform.localRotation.z,0.25f,0.0f);
		clip.SetCurve(string.Empty,typeof(Transform),"localRotation.z",curve);
		anim.wrapMode = WrapMode.Once;
		anim.AddClip(clip, "role_dy_rightback");
		anim.Play("role_dy_rightback");
		iButton = 0;
	}
	/// <summary>
	/// Only propId 1 has an effect: 3 s of SUP, after which the state becomes PLAYING without
	/// checking the effect timers.
	/// </summary>
	public void SetRoleState(int propId){
		if(propId == 1){
			roleState = RoleState.SUP;
			StartCoroutine (RoleStateBackPlaying (3));
		}
	}
	private IEnumerator RoleStateBackPlaying(float t){
		yield return new WaitForSeconds (t);
		roleState = RoleState.PLAYING;
	}
	public void CancelShoot(){
		mainGunObj.CancelBulletShot();
		sceGunObj.CancelBulletShot();
	}
	public void AgainShoot(){
		mainGunObj.AgainBulletShot();
		sceGunObj.AgainBulletShot();
	}

	/// <summary>
	/// Gives a last 2 s magnet, plus any skill bonus, unless the tank is flying.
	/// </summary>
	public void RoleBeforeEnd(){
		if(!bFly){
			AddCiTie(6004);
		}
	}

	/// <summary>
	/// Centers the tank and plays the end animation in state 3. RoleAnimBack waits for that clip's
	/// length and then calls GameWin.
	/// </summary>
	public void RoleEnd(){
		parent.position = new Vector3 (0, parent.position.y, parent.position.z);
		cameraObj.GameEnd ();
		animator.SetInteger("sta",3);
		RuntimeAnimatorController rac=animator.runtimeAnimatorController;
		float toTime = AnimatorRunTime ("role_move_end");
		StartCoroutine(RoleAnimBack(toTime,"role_move_end"));
	}

	
}
