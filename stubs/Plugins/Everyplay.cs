// Stand-in for the Everyplay SDK (gameplay video recording and sharing): it keeps the recording
// state and its metadata and prints what it would do. Nothing is recorded, and with no network no
// video is ever uploaded, so UploadDidComplete is never raised here.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public delegate void UploadDidCompleteDelegate(int videoId);

#pragma warning disable 67 // raised by the upload service, which is not here
	public static event UploadDidCompleteDelegate UploadDidComplete;
#pragma warning restore 67

	static bool recording, hasVideo;
	static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();
	static readonly EveryplayLegacy sharedInstance = new EveryplayLegacy();

	public static EveryplayLegacy SharedInstance { get { return sharedInstance; } }

	public static void StartRecording()
	{
		if (recording) return;
		recording = true;
		metadata.Clear();
		Engine.Print("[Everyplay] recording started");
	}

	public static void StopRecording()
	{
		if (!recording) return;
		recording = false;
		hasVideo = true;
		Engine.Print("[Everyplay] recording stopped");
	}

	public static void SetMetadata(string key, object value)
	{
		metadata[key] = value;
		Engine.Print("[Everyplay] metadata " + key + " = " + value);
	}

	public static void ShowSharingModal()
	{
		if (hasVideo) Engine.Print("[Everyplay] would show the sharing dialog for the last recording (no network: nothing is uploaded)");
		else Engine.Print("[Everyplay] would show the sharing dialog: no recording yet");
	}
}

/// <summary>The SDK's older instance interface (Everyplay.SharedInstance).</summary>
public class EveryplayLegacy
{
	public void ShowSharingModal() { Everyplay.ShowSharingModal(); }
}
