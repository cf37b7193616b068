/*
 * Drives one floating pickup by moving its parent transform. Init loads the item's data, rolls a
 * count, sets a sprite and a random heading. Update then drifts the parent along that heading
 * while _State is nonzero. It rerolls the heading at the x bounds of ±3.2 or at the left, right or
 * top screen edge, and drops to state 0 past the bottom edge. PropDisable parks the parent at
 * (-1000,-1000), plays a pickup sound and turns the component off until the next Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropObj : MonoBehaviour {

    SpriteRenderer render;
    Prop prop;

    string spritePath = "Textures/Prop/";
    int propNum;

    //被吸收的終點
    Vector3 disablePos = new Vector3(-1000, -1000, 0);
    /// <summary>
    /// Units per second along normalVec in state 1; state 2 uses speed + 10, so 13.
    /// </summary>
    float speed = 3;

    //0:等待，1:正常飄動，2:吸收
    int iState;

    /// <summary>
    /// Heading that Update moves the parent along, either rerolled by RangeNormalize or set through
    /// SetNormalVec.
    /// </summary>
    Vector3 normalVec;

    Animation ani;

    AudioSource sound;

    Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

    void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        sound = transform.GetComponent<AudioSource>();
        ani = transform.GetComponent<Animation>();
    }

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        switch (iState)
        {
            case 0: 
                return;
            case 2:
                transform.parent.localPosition += normalVec * Time.deltaTime * (speed + 10);
                break;
            default:
                transform.parent.localPosition += normalVec * Time.deltaTime * speed;
                break;
        }
     
        

        // Types 6001 and 6002 also spin the parent about z at 100 degrees per second.
        if (prop.PropType == 6001 || prop.PropType == 6002)
        {
            transform.parent.Rotate(Vector3.forward, Time.deltaTime * 100);
        }
        
        // While the parent sits on a ±3.2 bound, the heading is rerolled every frame until a roll
        // carries it back inward.
        transform.parent.position = new Vector3(Mathf.Clamp(transform.parent.position.x, -3.2f, 3.2f), transform.parent.position.y, 0);

        if (transform.parent.position.x <= -3.2f || transform.parent.position.x >= 3.2f)
        {
            normalVec = RangeNormalize();
        }

        // Edges are tested in screen pixels. Only the bottom edge stops the prop, and because
        // state 0 returns early, it then stays where it is.
        OutScreenLeft();
        OutScreenRight();
        OutScreenTop();
        OutScreenBot();
        
	}

    public void Init(int id)
    {
        enabled = true;
        prop = new Prop(PropManager.getInstance().GetPlayerPropById(id, PlayerInfo.Info.GetPlayerPropList()));
        // PropNum must hold at least two comma-separated integers, or Parse and the index throw.
        // "2,5" gives min = 2, max = 6, so propNum falls in 2..5 since the integer Random.Range
        // excludes its upper bound.
        string[] bounds = prop.PropNum.Split(',');
        int min = int.Parse(bounds[0]);
        int max = int.Parse(bounds[1]) + 1;
        propNum = Random.Range(min, max);
        SetSprite();
        // Clears any rotation left on the parent by the 6001/6002 spin.
        transform.parent.eulerAngles = Vector3.zero;
        normalVec = RangeNormalize();
        ani.Play();
    }

    public void SetNormalVec(Vector3 vec)
    {
        normalVec = vec;
    }

    void SetSprite()
    {
        // Checks a cache keyed by this GameObject's name before loading from Textures/Prop/ plus
        // the item's image name.
        if (spriteDic.ContainsKey(this.name))
        {
            render.sprite = spriteDic[name];
            return;
        }
       

        Sprite sp = Resources.Load<Sprite>(spritePath + prop.PropImageName);
        render.sprite = sp;
    }

    public int GetPropId()
    {
        return prop.PropId;
    }

    public int GetPropNum()
    {
        return propNum;
    }

    public Prop GetProp()
    {
        return prop;
    }

    public int _State
    {
        set { iState = value; }
        get { return iState; }
    }

    //設定方向向量
    //螢幕左方

    void OutScreenLeft()
    {
        if (Camera.main.WorldToScreenPoint(transform.position).x < 0.5f && gameObject.activeSelf)
        {
            normalVec = RangeNormalize();
        }
    }

    //螢幕右方
    void OutScreenRight()
    {
        if (Camera.main.WorldToScreenPoint(transform.position).x > Screen.width - 0.5f && gameObject.activeSelf)
        {
            normalVec = RangeNormalize();
        }
    }

    //螢幕上方
    void OutScreenTop()
    {
        if (Camera.main.WorldToScreenPoint(transform.position).y > Screen.height - 0.5f && gameObject.activeSelf)
        {
            normalVec = RangeNormalize();
        }
    }

    void OutScreenBot()
    {
        if (Camera.main.WorldToScreenPoint(transform.position).y < -0.7f && gameObject.activeSelf)
        {
            iState = 0;
        }
           
    }

    //道具被吸收或出物件池
    public void PropDisable()
    {
        // Besides parking the parent, state 0 and enabled = false keep Update from moving it again
        // before Init.
        StopAllCoroutines();
        transform.parent.localPosition = disablePos;
        iState = 0;
        if (SoundController.controller._IsSound)
        {
            if (prop.PropType == 6001 || prop.PropType == 6002)
            {
                sound.clip = SoundController.controller.GetAudioClip("tgems");
                sound.Play();
            }
            else
            {
                sound.clip = SoundController.controller.GetAudioClip("ttools");
                sound.Play();
            }
        }
            
        enabled = false;
    }    

  

    public Vector3 RangeNormalize()
    {
        // Each component is uniform in [-1, 1]; e.g. (0.3, -0.4) normalizes to (0.6, -0.8), while
        // an exact (0, 0) gives a zero vector and no motion.
        float x = Random.Range(-1.0f, 1.0f);
        float y = Random.Range(-1.0f, 1.0f);
        Vector3 vec = new Vector3(x, y, 0).normalized;
        return vec;
    }
}
