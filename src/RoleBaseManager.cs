using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

[System.Serializable]
public class RoleBaseJson {
	public List<RoleBase> RoleBaseList;
}

public class RoleBaseManager : MonoBehaviour {
	public static RoleBaseManager instance = null;

	private Dictionary<int,RoleBase> RoleBaseDic;

	public static RoleBaseManager getInstance () {
		if (instance == null) {
			instance = FindObjectOfType (typeof(RoleBaseManager)) as RoleBaseManager;
		}
		return instance;
	}

	void Awake () {
		instance = null;
		instance = GetComponent<RoleBaseManager> ();

		ReadRoleBase ();
	}
		
	private void ReadRoleBase () {
		if (RoleBaseDic == null) {
			RoleBaseDic = new Dictionary<int, RoleBase> ();
			StreamFile.ReadRoleBaseJson (this,(string str)=>{
				RoleBaseJson roleBaseJson = JsonUtility.FromJson<RoleBaseJson>(str);
				for(int i = 0;i < roleBaseJson.RoleBaseList.Count;i++){
					RoleBase rbase = roleBaseJson.RoleBaseList[i];
					RoleBaseDic.Add(rbase.RoleId, rbase);
				}
			});
		}	
	}

	public Dictionary<int,RoleBase> GetRoleBaseDic(){
		ReadRoleBase ();
		return RoleBaseDic;
	}

	public RoleBase GetRoleBaseById (int id) {
		ReadRoleBase ();
		return RoleBaseDic [id];
	}
}
