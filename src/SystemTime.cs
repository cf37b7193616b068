using UnityEngine;
using System;

public class SystemTime : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DateTime now = DateTime.Now;
		Debug.Log("now===="+now);
		Debug.Log("convert======"+ConvertDateTimeLong(now));
		DateTime utcNow = DateTime.UtcNow;
		Debug.Log("utcNow===="+utcNow);
	}

	// Update is called once per frame
	void Update () {
	
	}
	private long ConvertDateTimeLong(DateTime time)
	{
		// The epoch is moved into local time, so the result counts local seconds since 1970 rather
		// than UTC.
		DateTime d1 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime( 1970, 1, 1));
		TimeSpan ts = time.Subtract(d1);
		return (long)(ts.TotalSeconds);

	}
}
