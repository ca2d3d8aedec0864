// Stand-in for CFX2_AutoRotate, the Cartoon FX script that turns its object each frame by a
// rotation speed (degrees per second). ScaleUp grows the object from nothing to its own scale;
// ScaleDown shrinks it to nothing and then switches it off (the selection and target icons).
using UnityEngine;

public class CFX2_AutoRotate : MonoBehaviour
{
	const float scaleTime = 0.2f;

	public Vector3 rotationSpeed = new Vector3(0f, 0f, 180f);

	Vector3 fullScale;
	bool hasFullScale;
	float scale = 1f, target = 1f;

	void Update()
	{
		transform.Rotate(rotationSpeed * Time.deltaTime);
		if (scale == target) return;
		scale = Mathf.MoveTowards(scale, target, Time.deltaTime / scaleTime);
		transform.localScale = fullScale * scale;
		if (scale == 0f) gameObject.SetActive(false);
	}

	public void ScaleUp()
	{
		KeepFullScale();
		target = 1f;
	}

	public void ScaleDown()
	{
		KeepFullScale();
		target = 0f;
	}

	/// <summary>The object's own scale, taken before the first ScaleUp or ScaleDown changes it.</summary>
	void KeepFullScale()
	{
		if (hasFullScale) return;
		hasFullScale = true;
		fullScale = transform.localScale;
	}
}
