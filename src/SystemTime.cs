/*
 * At start, logs local time, its whole seconds since the Unix epoch as computed below, and UTC
 * time.
 */
using UnityEngine;
using System;

public class SystemTime : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DateTime now = DateTime.Now;
		Debug.Log("now===="+now);
		Debug.Log("convert======"+ConvertDateTimeLong(now));
		Debug.Log("utcNow===="+DateTime.UtcNow);
	}

	// Update is called once per frame
	void Update () {
	
	}
	private long ConvertDateTimeLong(DateTime time)
	{
		// The epoch is converted to local time so it can be subtracted from the local time passed
		// in; the cast drops fractional seconds.
		DateTime epoch = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime( 1970, 1, 1));
		TimeSpan ts = time.Subtract(epoch);
		return (long)(ts.TotalSeconds);

	}
}
