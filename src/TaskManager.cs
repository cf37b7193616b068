using UnityEngine;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

[System.Serializable]
public class TaskImJson {
	public List<TaskIm> TaskImList;
}

[System.Serializable]
public class TaskOmJson {
	public List<TaskOm> TaskOmList;
}

[System.Serializable]
public class PlayerTaskImJson {
	public List<PlayerTaskIm> playerTaskImList;
}

[System.Serializable]
public class PlayerTaskOmJson {
	public List<PlayerTaskOm> playerTaskOmList;
}

public class TaskManager : MonoBehaviour {
	public static TaskManager instance = null;

	private List<TaskIm> taskImList;
	private List<TaskOm> taskOmList;
	private List<MainTask> mainTaskList;

	public static TaskManager getInstance () {
		if (instance == null) {
			instance = FindObjectOfType (typeof(TaskManager)) as TaskManager;
		}
		return instance;
	}

	void Awake () {
		instance = null;
		instance = GetComponent<TaskManager> ();
		ReadTaskIm ();
		ReadTaskOm ();
		ReadMainTask ();
	}

	private void ReadTaskIm () {
		if (taskImList == null) {
			taskImList = new List<TaskIm> ();
			StreamFile.ReadTaskIm (this, (string str) => {
				TaskImJson taskImJson = JsonUtility.FromJson<TaskImJson> (str);
				taskImList = taskImJson.TaskImList;
			});
		}	
	}

	private void ReadTaskOm () {
		if (taskOmList == null) {
			taskOmList = new List<TaskOm> ();
			StreamFile.ReadTaskOm (this, (string str) => {
				TaskOmJson taskOmJson = JsonUtility.FromJson<TaskOmJson> (str);
				taskOmList = taskOmJson.TaskOmList;
			});
		}	
	}

	private void ReadMainTask () {
		if (mainTaskList == null) {
			mainTaskList = new List<MainTask> ();
			StreamFile.ReadMainTask (this, (string str) => {
				MainTaskJson json = JsonUtility.FromJson<MainTaskJson> (str);
				mainTaskList = json.MainTaskList;
			});
		}	
	}

	public TaskIm GetTaskImById (int id) {
		for (int i = 0; i < taskImList.Count; i++) {
			if (taskImList [i].TaskId == id) {
				return taskImList [i];
			}
		}
		return null;
	}

	public TaskIm GetTaskImByType (int type) {
		int id = 10000;
		for (int i = 0; i < taskImList.Count; i++) {
			if (taskImList [i].TaskType != type) {
				continue;
			}

			if (id > taskImList [i].TaskId) {
				id = taskImList [i].TaskId;
			}
		}
		return GetTaskImById (id);
	}

	public TaskOm GetTaskOmById (int id) {
		for (int i = 0; i < taskOmList.Count; i++) {
			if (taskOmList [i].TaskId == id) {
				return taskOmList [i];
			}
		}
		return null;
	}

	public List<PlayerTaskIm> GetPlayerTaskImList () {
		List<PlayerTaskIm> list = new List<PlayerTaskIm> ();
		int id = 0;
		for (int i = 0; i < taskImList.Count; i++) {
			if (taskImList [i].TaskId == id) {
				continue;
			}
			TaskIm taskIm = taskImList [i];
			PlayerTaskIm taskImPlayer = new PlayerTaskIm ();
			taskImPlayer.id = taskIm.TaskId;
			taskImPlayer.type = taskIm.TaskType;
			taskImPlayer.beginTime = 0;
			taskImPlayer.num = 0;
			list.Add (taskImPlayer);
			id = taskIm.TaskId;
		}	
		return list;
	}

	public List<PlayerTaskOm> GetPlayerTaskOmList () {
		List<PlayerTaskOm> list = new List<PlayerTaskOm> ();
		int id = 0;
		for (int i = 0; i < taskOmList.Count; i++) {
			if (taskOmList [i].TaskId == id) {
				continue;
			}
			TaskOm taskOm = taskOmList [i];
			PlayerTaskOm taskOmPlayer = new PlayerTaskOm ();
			taskOmPlayer.id = taskOm.TaskId;
			taskOmPlayer.type = taskOm.TaskType;
			taskOmPlayer.beginTime = 0;
			taskOmPlayer.num = 0;
			list.Add (taskOmPlayer);
			id = taskOm.TaskId;
		}	
		return list;
	}

	public List<TaskOm> GetTaskOmList () {
		return taskOmList;
	}

	public List<PlayerMainTask> GetPlayerMainTaskList(){
		List<PlayerMainTask> list = new List<PlayerMainTask> ();
		int id = 0;
		for (int i = 0; i < mainTaskList.Count; i++) {
			if (mainTaskList [i].TaskId == id) {
				continue;
			}
			MainTask mainTask = mainTaskList [i];
			PlayerMainTask mainTaskPlayer = new PlayerMainTask ();
			mainTaskPlayer.id = mainTask.TaskId;
			mainTaskPlayer.type = mainTask.TaskType;
			mainTaskPlayer.num = 0;
			list.Add (mainTaskPlayer);
			id = mainTaskPlayer.id;
		}	
		return list;
	}

	public MainTask GetMainTaskById (int id) {
		for (int i = 0; i < mainTaskList.Count; i++) {
			if (mainTaskList [i].TaskId == id) {
				return mainTaskList [i];
			}
		}
		return null;
	}

}
