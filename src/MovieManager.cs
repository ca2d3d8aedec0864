/*
 * Offers three PlayMovie overloads taking a movie name, skip and fade options and an event
 * receiver, but every method body here, Awake, Start and Update included, is empty.
 */
using UnityEngine;

public class MovieManager : MonoBehaviour 
{
	void Awake()
	{
	}

	void Start()
	{
	}
	
	public void PlayMovie(string movieName, bool canSkip, GameObject eventReceiver, string eventName)
	{
	}
	
	public void PlayMovie(string movieName, bool canSkip, bool fadeOut, float outDelay, GameObject eventReceiver, string eventName)
	{
	}
	
	public void PlayMovie(string movieName, bool canSkip, bool fadeOut, bool fadeIn, float outDelay, GameObject eventReceiver, string eventName)
	{
	}
	
	void Update()
	{
	}
}
