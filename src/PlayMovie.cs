/*
 * Plays a full-screen movie and loads the next level half a second after starting it. On level 0
 * it first records a date in PlayerPrefs under "Date". When online, that date is the time read
 * over TCP from the listed servers. When offline, today's date is written only if no date is
 * stored yet.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections;

public class PlayMovie : MonoBehaviour {
	public string movieName;
	public string nextLevel;
	public bool fill;
	public static string[] serverList = { "nist.netservicesgroup.com" };
	public static int serverPort = 13;
	// Use this for initialization
	void Start () {
		if (Application.loadedLevel == 0) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				// No server answered well (MinValue): the stored date is kept, as offline.
				DateTime date = GetFastestNISTDate();
				if (date != DateTime.MinValue)
					PlayerPrefs.SetString("Date", date.ToString());
			} else {
				if (!PlayerPrefs.HasKey("Date")) 
					PlayerPrefs.SetString("Date", DateTime.Today.ToString());
			}
		}

		if (fill) Handheld.PlayFullScreenMovie(movieName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
		else Handheld.PlayFullScreenMovie(movieName, Color.black, FullScreenMovieControlMode.CancelOnInput);

		StartCoroutine(Transition());
	}
	public static DateTime GetFastestNISTDate(){
		DateTime date = DateTime.MinValue;
		foreach (var host in serverList)
		{
			try
			{
				var r = string.Empty;
				// A server that is slow or silent is given up after 3 seconds, so the launch does
				// not freeze.
				using (var client = new TcpClient())
				{
					var connect = client.BeginConnect(host, serverPort, null, null);
					if (!connect.AsyncWaitHandle.WaitOne(3000))
						continue;
					client.EndConnect(connect);
					// Reads also time out after 3 seconds; ReadToEnd then throws and the catch
					// moves on to the next host.
					client.ReceiveTimeout = 3000;
					using (var sr = new StreamReader(client.GetStream()))
						r = sr.ReadToEnd();
				}

				if (!string.IsNullOrEmpty(r))
				{
					// The reply is split on single spaces: index 1 holds the date, 2 the time and
					// 5 a status that must be "0", or the host is skipped.
					var items = r.Split(' ');

					if (items.Length >= 6)
					{
						var sOut = items[5]; //validate string  
						if (sOut != "0")
							continue;

						var sDate = items[1];
						var sTime = items[2];
						var sDateTime = sDate.Split('-');
						var sClock = sTime.Split(':');
						
						// The date splits on '-' into year, month and day, with 2000 added to the
						// two-digit year, and the clock on ':' into hours, minutes and seconds;
						// any malformed part throws into the catch.
						var d = new DateTime(Convert.ToInt32(sDateTime[0]) + 2000, Convert.ToInt32(sDateTime[1]), Convert.ToInt32(sDateTime[2]), Convert.ToInt32(sClock[0]), Convert.ToInt32(sClock[1]), Convert.ToInt32(sClock[2]));
						// The built value has unspecified kind, which ToLocalTime treats as UTC,
						// so the result is in the device's time zone.
						date = d.ToLocalTime();

						return date;
					}
				}
			}
			catch
			{
				continue;
			}
		}

		// Reaching here means no host gave a usable reply, so MinValue is returned.
		return date;
	}

	IEnumerator Transition(){
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(nextLevel);
	}
}
