/*
 * Runs the in-game HUD for one session: health bar, score, mond and money counters, prop slots,
 * wing counter, task progress and the boss warning. Awake publishes the instance through the
 * static ui field. Start looks up child objects by path and reads the player's saved state to
 * choose which panels appear. It hides several panels by moving them to disablePos rather than
 * deactivating them. Gameplay code calls in with damage, score, pickups and end-of-game events.
 * When the score passes the level's boss value the boss sequence starts, and GameWin and GameLost
 * build their end screens from prefabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
		public class UIController : MonoBehaviour {

			public static UIController ui;

			private Image roleBlood;
			/// <summary>
			/// The bar shows nowBlood / maxBlood, so 50 left of 200 gives a quarter-filled bar.
			/// </summary>
			private float maxBlood;
			private float nowBlood;
			private Text integralText;
			private float integral;
			private Text mondText;
			private Transform BossWarning; 

			private int iMond;
			private Text moneyText;
			private int iMoney;

			private RoleObj role;
			private Transform propBut;
			/// <summary>
			/// Holds at most three prop ids, oldest first; the prop at index i is drawn on child i
			/// of propBut.
			/// </summary>
			private List<int> propIdList = new List<int>();
		
			private int rebirthCount = 0;

/// <summary>
/// Counts wing pickups toward a flight at 3; AddWingPropCount keeps it between 0 and 3.
/// </summary>
int wingCount = 0;
			private Transform wingbg;

			Transform startTrans;
			Transform warTask;
			Transform warProp;
			Transform warWin;
			Transform mask;
			public GameObject easyTouch;

		UIBossIn bossIn;
		Image effectTitle;

		Transform taskIm;
		int taskImValue;
		int taskImMaxValue;


		void Awake()
		{
					ui = this;
		}
		void Start()
		{

			bossIn = transform.Find("bossIn").GetComponent<UIBossIn>();
			bossIn.Init();

			BossWarning = transform.Find("BossWarning");
			// Panels moved to disablePos count as hidden; GameStart and WarPropClose compare
			// localPosition with it to tell.
			BossWarning.localPosition = disablePos;

			effectTitle = transform.Find("effectTitle").GetComponent<Image>();


			

		wingbg = transform.Find("wingbg");
		// Below point 2 the wing panel is hidden, and AddWingPropCount returns early, so it is
		// never drawn.
		if(PlayerInfo.Info.GetPlayer().playerPoint < 2)
		{
				wingbg.gameObject.SetActive(false);
		}				


			
			Image roleIcon = transform.Find("Player/icon").GetComponent<Image>();
			Sprite roleIconSprite =  Resources.Load<Sprite>("Textures/UI/Common/icon"+PlayerInfo.Info.GetPlayer().playerIcon);
			roleIcon.sprite = roleIconSprite;

			Text roleName = transform.Find("Player/name").GetComponent<Text>();
			roleName.text = PlayerInfo.Info.GetPlayer().playerName;

			roleBlood = transform.Find("Player/blood").GetComponent<Image>();
			maxBlood = PlayerInfo.Info.GetHpBase().HpValue;
			nowBlood = maxBlood;

			integralText = transform.Find("Player/IntegralText").GetComponent<Text>();

			mondText = transform.Find("MondText").GetComponent<Text>();

			moneyText = transform.Find("midtop/money/MoneyText").GetComponent<Text>();

			taskIm = transform.Find("midtop/taskim");
			// The task panel is shown only when isOpenTaskIm is 1; InitTaskIm can still hide it if
			// no task is tracked.
			if(PlayerInfo.Info.GetPlayer().isOpenTaskIm == 1)
			{
				taskIm.gameObject.SetActive(true);
				InitTaskIm();
			}
			else
			{
				taskIm.gameObject.SetActive(false);
			}

			role = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();

			propBut =  transform.Find("PropBut");

			startTrans = transform.Find("Start");

			warTask = transform.Find("WarTaskUI");
			warTask.localPosition = disablePos;

			warProp = transform.Find("WarPropUI");

			warWin = transform.Find("WarWinUI");

			mask = transform.Find("mask");
			// When playerMakeGuide is 1 the prop and start panels are hidden and mask1 covers the
			// screen until CloseMask runs.
			if(PlayerInfo.Info.GetPlayer().playerMakeGuide == 1)
			{
				warProp.localPosition = disablePos;
				startTrans.localPosition = disablePos;
				mask.gameObject.SetActive(true);
				mask.Find("mask1").gameObject.SetActive(true);
				mask.Find("mask2").gameObject.SetActive(false);
			}

		}

			void InitTaskIm()
			{
				int taskId = PlayerInfo.Info.GetPlayerTaskImId();
				// Task id 0 means nothing is tracked, so the panel is hidden and no task data is
				// read.
				if(taskId == 0)
				{
					taskIm.gameObject.SetActive(false);
					return;
				}

				PlayerTaskIm playerTask = PlayerInfo.Info.GetPlayerTaskImById(taskId);
				TaskIm task = TaskManager.getInstance().GetTaskImById(taskId);

				Sprite sprite =  Resources.Load<Sprite>("Textures/UI/TaskUI/"+task.TaskIconName);
				Image icon = taskIm.Find("icon").GetComponent<Image>();
				icon.sprite = sprite;

				taskImValue = playerTask.num;
				// The target count is stored as text in TaskCondition; int.Parse throws if it is
				// not a number.
				taskImMaxValue = int.Parse(task.TaskCondition);
				taskIm.Find("value").GetComponent<Text>().text = taskImValue+"/"+taskImMaxValue;
			}

			/// <summary>
			/// Adds to the shown count without a cap, so 9/10 plus 2 reads 11/10.
			/// </summary>
			public void SetTaskImValue(int num)
			{
				taskImValue += num;
				taskIm.Find("value").GetComponent<Text>().text = taskImValue+"/"+taskImMaxValue;
			}
		
			public void RemoveLoad ()
			{
				easyTouch.SetActive (true);
				transform.Find("Load").localPosition = disablePos;
				
			}

		/// <summary>
		/// Field initialisers run before Start, so the value is ready when Start moves panels to
		/// it.
		/// </summary>
		Vector3 disablePos = new Vector3(-10000,-10000,0);

			public void CloseMask()
			{
				mask.Find("mask1").gameObject.SetActive(false);
			}
			public void MaskShow()
			{
				mask.Find("mask2").gameObject.SetActive(true);
				Transform but = mask.Find("mask2/but");

				// Play is paused while mask2 shows. Listeners are cleared first so repeated calls
				// leave one handler, which hides mask2, resumes play and advances the saved guide
				// step.
				Timer.timer.GamePause();
				but.GetComponent<Button>().onClick.RemoveAllListeners();
				but.GetComponent<Button>().onClick.AddListener(delegate(){
					mask.Find("mask2").gameObject.SetActive(false);
					Timer.timer.GamePlaying();

					PlayerInfo.Info.AddMaskGuideId();
				});			
			}

			/// <summary>
			/// For itouch 0 the prop panel closes; if the task panel is already hidden, the start
			/// panel is hidden too and opentouch enabled, returning 2, else it returns 1. For
			/// itouch 1 the start and task panels close and it returns 2. Any other value returns 2
			/// and changes nothing.
			/// </summary>
			public int GameStart( int itouch)
			{
				if(itouch == 0)
				{
					warProp.GetComponent<UIWarProp>().FreedProp();
					warProp.localPosition = disablePos;
					warProp.GetComponent<UIWarProp>().CloseProp();
					if(warTask.localPosition == disablePos)
					{
						startTrans.localPosition = disablePos;
						transform.Find("opentouch").GetComponent<Image>().enabled = true;	
						return 2;
					}
					else
					{
						return 1;
					}

				}else if(itouch == 1)
				{
					startTrans.localPosition = disablePos;
					warTask.localPosition = disablePos;
					transform.Find("opentouch").GetComponent<Image>().enabled = true;
					return 2;
				}
				return 2;
			}

			public void WarPropReset()
			{
				warProp.localPosition = new Vector3(0,0,0);

				// Time is frozen only from normal speed, and WarPropClose resumes only from 0, so
				// other speeds are left as they are.
				if(Time.timeScale == 1)
				{
					Time.timeScale = 0;
				}
				
			}
			public void WarPropClose()
			{

			// Closing a panel that is already hidden returns here, so it does not touch timeScale.
			if(warProp.localPosition == disablePos)
			{
				return;
			}	

				if(Time.timeScale == 0)
				{
					Time.timeScale = 1;
				}

				warProp.GetComponent<UIWarProp>().FreedProp();
				warProp.localPosition = disablePos;
				warProp.GetComponent<UIWarProp>().CloseProp();
			}

			/// <summary>
			/// The four button handlers pass pointer events straight to the role object found by
			/// tag in Start.
			/// </summary>
			void ButtonADown(PointerEventData eventData)
			{



				role.ButtonADown(eventData);
			}

			void ButtonAUp(PointerEventData eventData)
			{
				role.ButtonAUp(eventData);
			}

			void ButtonBDown(PointerEventData eventData)
			{

				
				role.ButtonBDown(eventData);
			}

			void ButtonBUp(PointerEventData eventData)
			{
				role.ButtonBUp(eventData);
			}






			/// <summary>
			/// Removes num health, 20 by default, and redraws the bar: with maxBlood 100, three
			/// default hits leave 40, a 0.4 bar. GameLost is called only while the state is
			/// PLAYING, so further hits do not call it again.
			/// </summary>
			public void RoleCutBlood(float num = 20)
			{
				nowBlood -= num;
				roleBlood.fillAmount = nowBlood / maxBlood;

				if(nowBlood <= 0 && Timer.timer.gameState == Timer.GameState.PLAYING)
				{
					Timer.timer.GameLost();
				}
			}
			/// <summary>
			/// Restores full health and calls RoleWudi on the role.
			/// </summary>
			public void RoleRebirthBlood()
			{
				roleBlood.fillAmount = 1;
				nowBlood = maxBlood;

				role.RoleWudi();
			}
			/// <summary>
			/// add is a fraction of maxBlood: with maxBlood 200 and add 0.25, health rises by 50,
			/// capped at maxBlood.
			/// </summary>
			public void RoleAddBlood(float add)
			{
				nowBlood += maxBlood*add;
				nowBlood = nowBlood > maxBlood?maxBlood:nowBlood;
				roleBlood.fillAmount = nowBlood / maxBlood;
			}
			
			public void SetIntegral(float num)
			{
				// While GetShuangBeiTime is above 0, each gain counts double.
				if(role.GetShuangBeiTime() > 0)
				{
					num = num * 2;
				}

				integral += num;
				
				// Every gain once the total is at 80% of PointBossValue calls CreateMondJewel;
				// with a boss value of 1000, that begins at 800.
				if(integral >= GameController.controller.pointAble.PointBossValue * 0.8)
				{
					JewelSpawner.spawn.CreateMondJewel();
				}
				
				UmengManager.getInstance().AddLevelDegNew(integral, GameController.controller.pointAble.PointBossValue, GameController.controller.pointAble.PointId);


				integralText.text = integral.ToString();

				bossIn.SetIntegral(integral);

				// isBoss guards the boss sequence so it starts only once; spawners are stopped
				// before the warning and CreateBoss runs two seconds later.
				if(integral > GameController.controller.pointAble.PointBossValue && !Timer.timer.isBoss)
				{
					Timer.timer.isBoss = true;

					JewelSpawner.spawn.StopCoroutines();

					GribSpawner.spawn.StopCoroutines();



					BossWarningUI();
				}
			}


			/// <summary>
			/// Loads the boss icon for the current point as boss_&lt;point&gt;_1, the title1 image
			/// and the boss name, plays the warning animation and schedules CreateBoss two seconds
			/// later.
			/// </summary>
			void BossWarningUI()
			{
				AudioSource bsound = BossWarning.GetComponent<AudioSource>();
				if(SoundController.controller._IsSound)
				{
					bsound.Play();
				}

				JewelBase jb = JewelBaseManager.getInstance().GetJewelBaseById(GameController.controller.pointAble.PointBossId);

				Transform icon = BossWarning.Find("icon");
				Sprite bossicon =  Resources.Load<Sprite>("Textures/UI/Point/boss_"+PlayerInfo.Info.GetPlayer().playerPoint+"_1");
				icon.GetComponent<Image>().sprite = bossicon;
				icon.GetComponent<Image>().SetNativeSize();
				
				Image bosstitle = BossWarning.Find("bosstitle").GetComponent<Image>();
				Sprite sprite =  Resources.Load<Sprite>("Textures/UI/War/title1");
				bosstitle.sprite = sprite;

				Transform bossname = BossWarning.Find("name");
				bossname.GetComponent<Text>().text = GameController.controller.pointAble.PointBossName;
				
				
				BossWarning.GetComponent<Animation>().Play();
				
				Invoke("CreateBoss",2);
			}

			/// <summary>
			/// With no icon, a fixed jewel icon and the title3 image are used; otherwise the given
			/// icon and title2. This overload moves the panel on screen itself and UIDisable hides
			/// it again after one second.
			/// </summary>
			public void BossWarningUI(string pName, Sprite pIcon = null)
			{
				
				Transform icon = BossWarning.Find("icon");

				Sprite bossicon = null;
				Sprite sprite = null;

				if(pIcon == null)
				{
					bossicon =  Resources.Load<Sprite>("Textures/UI/Common/jewel_icon_1111");
					sprite =  Resources.Load<Sprite>("Textures/UI/War/title3");
				}
				else
				{
					bossicon = pIcon;
					sprite =  Resources.Load<Sprite>("Textures/UI/War/title2");
				}
				icon.GetComponent<Image>().sprite = bossicon;

				Image bosstitle = BossWarning.Find("bosstitle").GetComponent<Image>();
				bosstitle.sprite = sprite;

				Transform bossname = BossWarning.Find("name");
				bossname.GetComponent<Text>().text = pName;

				BossWarning.localPosition = new Vector3(0,0,0);

				StartCoroutine(UIDisable(BossWarning));
			}
			/// <summary>
			/// WaitForSeconds follows Time.timeScale, so at timeScale 0 the panel stays visible
			/// until play resumes.
			/// </summary>
			IEnumerator UIDisable(Transform trans)
			{
				yield return new WaitForSeconds(1);
				trans.localPosition = disablePos;
			}


			/// <summary>
			/// The boss and its gun start disabled while the boss speech runs. The CloseBack
			/// callback re-enables and initialises them, restores shooting and restarts the bomb
			/// invoke once the speech closes.
			/// </summary>
			void CreateBoss()
			{
				BossWarning.localPosition = disablePos;

				JewelObj jObj = CreateBossDelay();
				jObj.enabled = false;


				NpcGunObj nobj = jObj.transform.Find("gun").GetComponent<NpcGunObj>();
				nobj.enabled = false;

				BossSpeakManager.getInstance().Init(PlayerInfo.Info.GetPlayer().playerPoint,2);
				BossSpeakManager.getInstance().CloseBack = delegate() {

					BossEnd();

					jObj.enabled = true;
					jObj.Init();
					nobj.enabled = true;

					GribSpawner.spawn.AgainBombInvoke(true);
				};

			}

			JewelObj CreateBossDelay()
			{
				role.CancelShoot();
				
				SoundController.controller.BgSoundPlay("inboss");


				JewelObj jObj = JewelSpawner.spawn.CreateJewelBossObj();
				// Drops any further scheduled CreateBoss call, so a second boss is not created
				// from it.
				CancelInvoke("CreateBoss");

				bossIn.CloseSpeak();
				return jObj;
			}


			void BossEnd()
			{



				role.AgainShoot();
			}

			public void	SetEffectTitle(int type)
			{
				// type selects the sprite, so type 2 loads effect2; after the animation starts,
				// UIDisable moves the title to disablePos after one second.
				Sprite sprite =  Resources.Load<Sprite>("Textures/UI/War/effect"+type);
				effectTitle.sprite = sprite;

				Animation ani = effectTitle.transform.GetComponent<Animation>();
				ani.Play();

				StartCoroutine(UIDisable(effectTitle.transform));
			}



			public void SetMond(int num)
			{
				iMond += num;
				mondText.text = iMond.ToString();
			}

			public void SetMoney(int num)
			{
				iMoney += num;

				moneyText.text = iMoney.ToString();
			}


			/// <summary>
			/// Duplicate ids are ignored. The first three ids fill slots 0 to 2 in order; a fourth
			/// drops the oldest and redraws all slots, so [5,7,9] plus 4 becomes [7,9,4].
			/// </summary>
			public void AddPropId(int id)
			{
				if(!propIdList.Contains(id))
				{
					propIdList.Add(id);
					if(propIdList.Count > 3)
					{
						propIdList.RemoveAt(0);
						for(int i =0 ;i<propIdList.Count;i++)
						{
							Transform tran = propBut.GetChild(i);
							
							Image tranimg = tran.GetComponent<Image>();
							if(!tranimg.enabled)
							{
								tranimg.enabled = true;
							}
							
							Text propText =  tran.Find("Text").GetComponent<Text>();
							Prop prop = PropManager.getInstance().GetPropById(propIdList[i]);
							
							Sprite sprite =  Resources.Load<Sprite>("Textures/Prop/"+prop.PropImageName);
							tran.GetComponent<Image>().sprite = sprite;
							propText.text = prop.PropAdd;
						}
					}
					else
					{
						Transform tran = propBut.GetChild(propIdList.Count-1);

						Image tranimg = tran.GetComponent<Image>();
						if(!tranimg.enabled)
						{
							tranimg.enabled = true;
						}

						Text propText =  tran.Find("Text").GetComponent<Text>();
						Prop prop = PropManager.getInstance().GetPropById(propIdList[propIdList.Count-1]);

						Sprite sprite =  Resources.Load<Sprite>("Textures/Prop/"+prop.PropImageName);
						tran.GetComponent<Image>().sprite = sprite;
						propText.text = prop.PropAdd;
					}
				}
			}


			/// <summary>
			/// Only the first prop whose PropType matches is removed. Its slot is hidden, each
			/// later prop is redrawn one slot earlier and its old slot hidden, then its id leaves
			/// the list. With [5,7,9], removing 7 leaves 5 and 9 in slots 0 and 1, and slot 2
			/// hidden.
			/// </summary>
			public void RemovePropId(int type)
			{
				for(int i = 0;i<propIdList.Count;i++)
				{
					Prop prop = PropManager.getInstance().GetPropById(propIdList[i]);
					if(prop.PropType == type)
					{
						Transform tran = propBut.GetChild(i);

						Image tranimg = tran.GetComponent<Image>();
						if(tranimg.enabled)
						{
							tranimg.enabled = false;
						}

						for(int j=(i+1);j<propIdList.Count;j++)
						{
							Transform ttran = propBut.GetChild(j - 1);
							
							Image ttranimg = ttran.GetComponent<Image>();
							if(!ttranimg.enabled)
							{
								ttranimg.enabled = true;
							}
							
							Text propText =  ttran.Find("Text").GetComponent<Text>();
							Prop propp = PropManager.getInstance().GetPropById(propIdList[j]);
							
							Sprite sprite =  Resources.Load<Sprite>("Textures/Prop/"+propp.PropImageName);
							ttran.GetComponent<Image>().sprite = sprite;
							propText.text = propp.PropAdd;

							Transform tran1 = propBut.GetChild(j);
							
							Image tranimg1 = tran1.GetComponent<Image>();
							if(tranimg1.enabled)
							{
								tranimg1.enabled = false;
							}
							
						}
						propIdList.RemoveAt(i);

						break;
					}
				}
			}
	
			/// <summary>
			/// win 1 hands over to UIWarWin; any other value goes straight to GameWin with that
			/// value.
			/// </summary>
			public void GameWinUi(int win)
			{
				if(win == 1)
				{
					warWin.GetComponent<UIWarWin>().Init();
				}
				else
				{
					GameWin(win);
				}
			}


			public void GameWin(int end)
			{
				
				// The game stays frozen behind the end screen; Back sets timeScale to 1 again.
				Time.timeScale = 0.0f;
				
				if(end == 1)
				{
					PlayerInfo.Info.AddPlayerPoint();
				}

				GameObject prefab = Resources.Load("Prefabs/UI/WarEndUI")as GameObject;
				GameObject warEndUI =Instantiate(prefab);
				
				warEndUI.transform.SetParent(transform,true);
				
				warEndUI.GetComponent<RectTransform>().localPosition = Vector3.zero;
				warEndUI.GetComponent<RectTransform>().localScale = Vector3.one;

				// A role skill of type 2 adds a bonus computed from iMoney. Both bonuses are based
				// on the money before either is added, and the total is then saved along with
				// iMond.
				int iskillt = SkillManager.getInstance().GetSkillTypeById(PlayerInfo.Info.GetRoleBase().RoleOSkillId);
				int iTotalMoney1 = 0;
				if(iskillt == 2)
				{
					iTotalMoney1 = (int)SkillManager.getInstance().GetSkillAdd(PlayerInfo.Info.GetRoleBase().RoleOSkillId,iMoney);
				}
				
				int iskillt2 = SkillManager.getInstance().GetSkillTypeById(PlayerInfo.Info.GetRoleBase().RoleSSkillId);
				int iTotalMoney2 = 0;
				if(iskillt2 == 2)
				{
					iTotalMoney2 = (int)SkillManager.getInstance().GetSkillAdd(PlayerInfo.Info.GetRoleBase().RoleSSkillId,iMoney);
				}

				iMoney = iMoney + iTotalMoney1 + iTotalMoney2;
				PlayerInfo.Info.AddPlayerMoney(iMoney);
				PlayerInfo.Info.AddPlayerMond(iMond);

				Transform expb = warEndUI.transform.Find("bg/exp");
				expb.GetComponent<Image>().fillAmount = PlayerInfo.Info.GetPlayer().playerExp / PlayerBaseManager.getInstance().GetPlayerBaseById(PlayerInfo.Info.GetPlayer().playerLevel).PlayerExp;
				Transform expbv = expb.Find("value");
				expbv.GetComponent<Text>().text = PlayerInfo.Info.GetPlayer().playerLevel.ToString();
				Transform expbvv = expbv.Find("value");
				expbvv.GetComponent<Text>().text = PlayerInfo.Info.GetPlayer().playerLevel.ToString();


				// A best score is recorded before the experience for this run is added.
				if( PlayerInfo.Info.GetPlayer().playerMaxIntegral < integral)
				{
					GameController.controller.InsertPlayerJewel(0,string.Empty,string.Empty);
				}

				PlayerInfo.Info.AddPlayerExp(integral,GameController.controller._GameExp);

				int iDistance = (int)GameController.controller._RoleDistance;
				
				warEndUI.GetComponent<UIWarEnd>().Init(iMoney,iMond,(int)integral,iDistance,end);
			}

			public int RebirthCount
			{
				get{return rebirthCount;}
				set{rebirthCount = value;}
			}

			public void GameLost()
			{
				GameObject prefab = Resources.Load("Prefabs/UI/WarRebirthUI")as GameObject;

				GameObject warRebirthUI =Instantiate(prefab);
				warRebirthUI.transform.SetParent(transform,true);
				warRebirthUI.GetComponent<RectTransform>().localPosition = Vector3.zero;
				warRebirthUI.GetComponent<RectTransform>().localScale = Vector3.one;

				warRebirthUI.GetComponent<UIWarRebirht>().Init(rebirthCount);
			}
			void TryAgain()
			{
				SceneManager.LoadSceneAsync("PlayScene");
			}
			void Back()
			{
				SceneSpawner.spawn.LoadScene(1,0);
				Time.timeScale = 1.0f;
			}

			//获得大奖励道具
			public void AddWingPropCount(int num)
			{
				if(PlayerInfo.Info.GetPlayer().playerPoint < 2)
				{
					return;
				}

				wingCount += num;
				wingCount = Mathf.Min(wingCount,3);
				for(int i=0;i<wingbg.Find("wing").childCount;i++)
				{
					Transform tran = wingbg.Find("wing").GetChild(i);
					if(i<wingCount)
					{
						tran.Find("wingo").GetComponent<Image>().enabled = true;
					}
					else
					{
						tran.Find("wingo").GetComponent<Image>().enabled = false;
					}
				}
				wingbg.Find("value").GetComponent<Text>().text = wingCount+"/3";

				// Reaching 3 while the role is not flying starts a flight at once.
				if(wingCount >= 3 && !role.GetBfly())
				{
					RoleWingFly();
				}	
			}


			void RoleWingFly()
			{
				if(!role.GetBfly())
				{
					// Three wings are spent, and AddWingPropCount(0) redraws the counter without
					// adding; that nested call sees fewer than 3, so it does not fly again.
					wingCount -= 3;
					wingCount = wingCount<0?0:wingCount;

					AddWingPropCount(0);
					
					role.RoleFly();
				}
			}

		}
