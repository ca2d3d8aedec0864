using UnityEngine;

/// <summary>
/// The weapon range ring under a selected ant: it fades in when shown and is clear when hidden.
/// </summary>
public class WeaponRangeIndicator : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public float maxAlpha = 1f;

	private float alpha;
	private bool fading = false;

	/// <summary>
	/// The ring may already be switched off when this is called, so the fade runs in Update, not in a
	/// coroutine.
	/// </summary>
	public void FadeIn (bool fadeIn)
	{
		fading = fadeIn;
		alpha = 0;
		SetAlpha(alpha);
	}

	void Update ()
	{
		if (!fading)
		{
			return;
		}
		alpha = Mathf.MoveTowards(alpha, maxAlpha, maxAlpha * Time.deltaTime / fadeTime);
		SetAlpha(alpha);
		if (alpha >= maxAlpha)
		{
			fading = false;
		}
	}

	void SetAlpha (float a)
	{
		if (renderer != null)
		{
			Color c = renderer.material.color;
			c.a = a;
			renderer.material.color = c;
		}
	}
}
