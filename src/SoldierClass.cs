/*
 * Serializable data for one soldier class: combat stats, a class limit, lock and icon flags, five
 * buy levels and two-entry UI sprite arrays.
 */
using UnityEngine;

[System.Serializable]
public class SoldierClass
{
	public float health;
	public float speed;
	public float attack;
	public float attackSpeed;
	public float attackRange;
	public int classLimit;
	public bool locked;
	public bool genericIcon;
	public string className = "none";
	public int[] buyLevels = new int[5];
	public UISprite[] classUILables = new UISprite[2];
	public UISprite[] classDisplay = new UISprite[2];
}
