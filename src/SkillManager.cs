using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

[System.Serializable]
public class SkillJson {
	public List<Skill> SkillList;
}

public class SkillManager : MonoBehaviour {
	public static SkillManager instance = null;

	private Dictionary<int,Skill> SkillDic;

	public static SkillManager getInstance () {
		if (instance == null) {
			instance = FindObjectOfType (typeof(SkillManager)) as SkillManager;
		}
		return instance;
	}

	void Awake () {
		instance = null;
		instance = GetComponent<SkillManager> ();

		ReadSkill ();
	}

	private void ReadSkill () {
		if (SkillDic == null) {
			SkillDic = new Dictionary<int, Skill> ();
			StreamFile.ReadSkillTypeJson (this,(string str)=>{
				SkillJson skillJson = JsonUtility.FromJson<SkillJson> (str);
				for (int i = 0; i < skillJson.SkillList.Count; i++) {
					SkillDic.Add (skillJson.SkillList [i].SkillId, skillJson.SkillList [i]);
				}
			});
		}	
	}

	public Dictionary<int,Skill> GetSkillDic(){
		ReadSkill ();
		return SkillDic;
	}

	public Skill GetSkillById (int id) {
		ReadSkill ();
		return SkillDic[id];
	}

	public int GetSkillTypeById(int id){
		return SkillDic[id].SkillType;
	}

	public float GetSkillAdd(int id,int num){
		Skill skill = SkillDic [id];
		string str = skill.SkillAdd;

		string skillAdd = str.Substring (0, str.Length);
		float value = 0;

		if (skill.SkillType == 1) {
			value = num * float.Parse (skillAdd, System.Globalization.CultureInfo.InvariantCulture);
		} else if(skill.SkillType == 2){
			value = num * float.Parse (skillAdd, System.Globalization.CultureInfo.InvariantCulture);
		}else if(skill.SkillType == 4){
			value = float.Parse (skillAdd, System.Globalization.CultureInfo.InvariantCulture);
		}

		return value;
	}
}
