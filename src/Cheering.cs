using UnityEngine;

/// <summary>
/// A crowd at the end of a battle: it shows the winners' colour and cheers.
/// </summary>
public class Cheering : MonoBehaviour
{
	public GameObject blueCrowd;
	public GameObject redCrowd;
	public string cheerAnim = "Cheer";

	public void StartCheering (string colour)
	{
		GameObject crowd = colour == "Blue" ? blueCrowd : redCrowd;
		blueCrowd.SetActive(colour == "Blue");
		redCrowd.SetActive(colour != "Blue");
		if (crowd.animation != null)
		{
			crowd.animation.Play(cheerAnim);
		}
	}
}
