/*
 * Formats seconds as minutes and zero-padded seconds, so 125.7 becomes 2:05.
 */
using UnityEngine;

public static class StringUtils {

	public static string TimeFormat(float timeToFormat)
	{
		int minutes = Mathf.FloorToInt(timeToFormat / 60F);
		int seconds = Mathf.FloorToInt(timeToFormat - minutes * 60);

		string niceTime = string.Format("{0:0}:{1:00}", minutes, seconds);
		return niceTime;
	}
	
}
