using UnityEngine;
using System.Threading;


public class ThreadTest : MonoBehaviour {
	private Thread thread;
	
	// Use this for initialization
	void Start () {
		StartNewThread();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void StartNewThread() {
		thread = new Thread(this.SubThread);
		thread.Start();
	}
	
	void OnDestroy() {
		if( thread != null ) {
			// Abort stops the loop when the object is destroyed; on Mono the thread may still run
			// briefly.
			thread.Abort();
		}
	}
	
	void SubThread() {
		for( int i=0; i<10; ++i ) {
			Debug.Log(i);
			Thread.Sleep(1000);
			if (i == 8 && (Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0) {
				// ResetAbort only acts while an abort is pending and throws at other times, so it is
				// called only then.
				Thread.ResetAbort ();
			}
		}
	}
}
