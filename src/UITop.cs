/*
 * Keeps the top bar's money, mond and stamina readouts in step with the shared player record, and
 * regenerates stamina from stored timestamps. Awake registers the instance in the static field and
 * runs Init, which caches the child texts and wires the shop and back buttons. While stamina is
 * below its maximum, Update shows the countdown each frame and credits whole elapsed intervals.
 * Every five seconds it also redraws the stamina text. Other code refreshes the readouts through
 * the public Update methods after it changes player values.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UITop : UIBase {

    /// <summary>
    /// Set in Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static UITop ui = null;
    private Text moneyText;
    private Text mondText;
    private Text phyText;
    /// <summary>
    /// Length of one stamina regeneration interval, in the same units Utils.ConvertDateTimeLong
    /// returns, since PhyTime compares it against differences of those values.
    /// </summary>
    private long phyTime = 1800;
    private Transform phyTimebg;
    private Text phyTimeText;
    private long lastPhyTime;
    private float phyTimer = 0;
    void Awake()
    {
        ui = this;
        Init(1);
    }

	// Use this for initialization
	void Start () {
	}

    public override void Init(int type = 1)
    {
        Transform money = transform.Find("money/Text");
        moneyText = money.GetComponent<Text>();
        moneyText.text = PlayerInfo.Info.GetPlayer().playerMoney.ToString();

        Transform mond = transform.Find("mond/Text");
        mondText = mond.GetComponent<Text>();
        mondText.text = PlayerInfo.Info.GetPlayer().playerMond.ToString();

        // Listeners are added without removing any, so each further call to Init stacks another
        // handler on every button.
        Button moneyBut = transform.Find("money/but").GetComponent<Button>();
        moneyBut.onClick.AddListener(BuyMoney);

        Button mondBut = transform.Find("mond/but").GetComponent<Button>();
        mondBut.onClick.AddListener(BuyMond);

        Transform phy = transform.Find("phy/Text");
        phyText = phy.GetComponent<Text>();
        UpdatePhy();

        Button phyBut = transform.Find("phy/but").GetComponent<Button>();
        phyBut.onClick.AddListener(BuyPhy);
        
        Button backBut = transform.Find("backbut").GetComponent<Button>();
        backBut.onClick.AddListener(Back);

        phyTimebg = transform.Find("phy/timebg");
        phyTimeText = phyTimebg.Find("value").GetComponent<Text>();


    }

    void Update()
    {
        if (UpdatePhyTime())
        {
            PhyTime();
        }

        // Accumulates frame time, so the stamina text is redrawn once the total passes five
        // seconds rather than every frame.
        phyTimer += Time.deltaTime;
        if (phyTimer > 5) 
        {
            UpdatePhy();
            phyTimer = 0;
        }


    }

    /// <summary>
    /// Shows the countdown only while stamina is below its maximum and returns whether regeneration
    /// should run; activation is only touched when it would change.
    /// </summary>
    bool UpdatePhyTime() 
    {
        if (PlayerInfo.Info.GetPlayer().playerPhy >= PlayerInfo.Info.GetPlayer().playerMaxPhy)
        {
            if (phyTimebg.gameObject.activeSelf)
            {
                phyTimebg.gameObject.SetActive(false);
            }
            return false;
        }
        else
        {
            if (!phyTimebg.gameObject.activeSelf)
            {
                phyTimebg.gameObject.SetActive(true);
            }
            return true;
        }
    }

    void PhyTime() 
    {
        long nowTime = Utils.ConvertDateTimeLong(DateTime.Now);
        lastPhyTime = PlayerInfo.Info.GetPlayer().playerPhyTime;
        long subT = nowTime - lastPhyTime;
        if (subT >= phyTime)        //涨体力
        {
            // Example: with subT 4000 and phyTime 1800, two whole intervals have passed, so count
            // is 2 before the cap.
            int count = (int)(subT / phyTime);
            // Caps the points granted at once to the stamina missing, however long the player was
            // away.
            count = count > PlayerInfo.Info.GetPlayer().playerMaxPhy - PlayerInfo.Info.GetPlayer().playerPhy ? PlayerInfo.Info.GetPlayer().playerMaxPhy - PlayerInfo.Info.GetPlayer().playerPhy : count; 
            // Moves the stamp forward by every whole interval passed, capped ones too, instead of
            // setting it to now, so partial progress is kept and no capped interval is paid later.
            PlayerInfo.Info.GetPlayer().playerPhyTime += phyTime * (subT / phyTime);
            PlayerInfo.Info.AddPlayerPhy(count);
        }
        else 
        {
            // Less than one interval has passed, so the remaining time goes to the countdown
            // label, e.g. 1800 - 500 = 1300.
            SetPhyTime(phyTime - subT);
        }

    }


    /// <summary>
    /// While the unlimited window reported by Phy is active the countdown is hidden; otherwise t is
    /// formatted by Utils.ConvertDateTimeToStr and a fixed suffix is appended.
    /// </summary>
    void SetPhyTime(long t)
    {
        if (Phy())
        {
            phyTimebg.gameObject.SetActive(false);
        }
        else
        {
            string phyTimes = Utils.ConvertDateTimeToStr(t);
            phyTimes += "后+1";
            phyTimeText.text = phyTimes;
        }
    }

    public void SetLastPhyTime(long t) 
    {
        lastPhyTime = t;
    }



    void BuyMoney() 
    {
        SoundController.controller.ButSoundPlay();
        UICanvasSpawner.spawn.CreateUIobj("ShopUI",1);
    }

    void BuyMond()
    {
        SoundController.controller.ButSoundPlay();
        UICanvasSpawner.spawn.CreateUIobj("ShopUI",1);
    }

    /// <summary>
    /// Money and mond both open ShopUI with argument 1; stamina opens it with 3.
    /// </summary>
    void BuyPhy() 
    {
        SoundController.controller.ButSoundPlay();
        UICanvasSpawner.spawn.CreateUIobj("ShopUI",3);
    }

    void Back()
    {
        SoundController.controller.ButSoundPlay();
        UICanvasSpawner.spawn.CreateUIobj("MainUI", 1);
    }



    public void UpdateMoney() 
    {
        moneyText.text = PlayerInfo.Info.GetPlayer().playerMoney.ToString();
    }

    public void UpdateMond()
    {
        mondText.text = PlayerInfo.Info.GetPlayer().playerMond.ToString();
    }

    /// <summary>
    /// Writes current/max first, then overwrites it with a fixed label while Phy reports the
    /// unlimited window.
    /// </summary>
    public void UpdatePhy() 
    {
        phyText.text = PlayerInfo.Info.GetPlayer().playerPhy.ToString() + "/" + PlayerInfo.Info.GetPlayer().playerMaxPhy;

        if (Phy())
        {
            phyText.text = "无限体力";
        }
    }
    /// <summary>
    /// True while no more than 3600 units of Utils.ConvertDateTimeLong time have passed since the
    /// player's phyTime stamp, which is a separate field from the playerPhyTime used for
    /// regeneration.
    /// </summary>
    bool Phy()
    {
        long nowTime = Utils.ConvertDateTimeLong(DateTime.Now);
        bool unlimited = false;
        if(nowTime - PlayerInfo.Info.GetPlayer().phyTime <= 3600)
        {
            unlimited = true;
        }
        return unlimited;
    }

    /// <summary>
    /// Toggles only the Image component of the back button; the Button component is left unchanged.
    /// </summary>
    public void EnableBackBut(bool bShow)
    {
        transform.Find("backbut").GetComponent<Image>().enabled = bShow;
    }

   

   
}
