using UnityEngine;
using System.Collections.Generic;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class RankManager : MonoBehaviour {
	private static RankManager instance = null;

	private RankJson rankJson;
	private List<Rank> rankList;
	private List<string> nameList;
	private int iPoint;
	private Point point;
	private long diffTime = 86400;

	public static RankManager getInstance () {
		if (instance == null) {
			instance = FindObjectOfType (typeof(RankManager)) as RankManager;
		}
		return instance;
	}

	void Awake () {
		instance = null;
		instance = GetComponent<RankManager> ();
	}

	public void Init () {
		ReadRank ();

	}

	private void ReadRank () {
		StreamFile.ReadPlayerRank (this,(string str)=>{
			if(str!=null){
				rankJson = JsonUtility.FromJson<RankJson>(str);
				rankList = rankJson.rankList;
				ChangeRank();
			}else{
				rankList = new List<Rank>();
				rankJson  = new RankJson();
				rankJson.rankList = rankList;

				rankJson.time = Utils.ConvertDayTimeLong();
				ResetRank();
			}
		});
	}

	public void ResetRank () {
		ReadName ();
		//重新生成随机名
	}

	/**读名字**/
	private void ReadName () {
		StreamFile.ReadRankName (this,ReadNameCallBack);
	}

	private void ReadNameCallBack (string str) {
		nameList = new List<string> (str.Split (','));
		GetPoint ();

		rankList.Clear ();
		for (int i = 0; i < 30; i++) {
			rankList.Add (RandRank ());
		}

		rankList.Add (PlayerRank ());
		CreateMainRank ();
	}

	private void GetPoint () {
		iPoint = PlayerInfo.Info.GetPlayer ().playerPoint;
		point = PointManager.getInstance ().GetPointById (iPoint);
	}

	private Rank RandRank () {
		Rank rank = new Rank ();

		rank.name = nameList [UnityEngine.Random.Range (0, nameList.Count)];

		rank.icon = "icon" + UnityEngine.Random.Range (0, 12);

		rank.integral = (int)UnityEngine.Random.Range (point.PointBossValue * 0.6f, point.PointBossValue);

		return rank;
	}

	private Rank PlayerRank () {
		Rank rank = new Rank ();
		rank.type = 1;
		rank.name = PlayerInfo.Info.GetPlayer ().playerName;
		rank.icon = "icon" + PlayerInfo.Info.GetPlayer ().playerIcon;
		rank.integral = PlayerInfo.Info.GetPlayer ().playerMaxIntegral;
		return rank;
	}


	private void CreateMainRank () {
		Rank tempRank = null;
		for (int i = 0; i < rankList.Count - 1; i++) {
			Rank rank = rankList [i];
			for (int j = i + 1; j < rankList.Count; j++) {
				Rank otherRank = rankList [j];
				if (otherRank.integral > rank.integral) {
					tempRank = rank;
					rank = otherRank;
					otherRank = tempRank;

					rankList [i] = rank;
					rankList [j] = otherRank;
				}
			}
		}	
			
		if (rankList.Count > 30 && rankList [rankList.Count - 1].type == 0) {
			rankList.RemoveAt (rankList.Count - 1);
		}

		RecordPlayerRank ();

	}

	private void RecordPlayerRank () {
		rankJson.rankList = rankList;
		StreamFile.RecordPlayerRank (rankJson);
	}

	public void ChangePlayerRank () {
		for (int i = 0; i < rankList.Count; i++) {
			Rank rank = rankList [i];
			if (rank.type == 1) {					
				rankList [i] = PlayerRank ();
			}
			if (i > 0 && rankList [i].integral > rankList [i - 1].integral) {
				CreateMainRank ();
			}
		}
	}

	public Rank GetMainRank (int index) {
		return rankList [index];
	}

	public int GetRankListCount () {
		return rankList.Count;
	}

	public int GetPlayerRankIndex () {
		for (int i = 0; i < rankList.Count; i++) {
			Rank rank = rankList [i];
			if (rank.type == 1) {					
				return i;
			}
		}

		return rankList.Count;
	}

	public void ChangeRank () {
		DateTime nowTime = DateTime.Now;
		long nowTimeLong = Utils.ConvertDateTimeLong (nowTime);
		if (nowTimeLong - rankJson.time < diffTime) {
			return;
		}
		rankJson.time = Utils.ConvertDayTimeLong();

		int changeCount = UnityEngine.Random.Range (3, 6);
		List<int> changedList = new List<int> ();
		for (int i = 0; i < changeCount; i++) {
			while (true) {
				int index = UnityEngine.Random.Range (0, rankList.Count);
				if (!changedList.Contains (index)&&rankList[index].type==0) {
					changedList.Add (index);
					RandChangeRank (index);
					break;
				}
			}
		}	
		CreateMainRank ();
	}

	private void RandChangeRank (int index) {
		Rank rank = rankList [index];
		if (index >= 15) {
			rank.integral = rankList [UnityEngine.Random.Range (3, 10)].integral+2;
		}else {
			rank.integral = rankList [UnityEngine.Random.Range (0, 3)].integral+2;
		}
		rankList [index] = rank;
	}
}
