using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The old main menu "Menu" (the kill camera's "menu" button opens it): the player's stats in digit
/// sprites, the item shop for coins, the level map picked through the camera, and the debug menu.
/// </summary>
public static partial class SceneList
{
	// The shop's items by MainMenuController's field names: stars that unlock each (as the items' unlock
	// stars of the new menu) and the coins the first of five costs (the n-th costs n times as much).
	static readonly string[] oldShopItems = { "Medic", "Dummy", "LandMine", "Mech", "Mag", "Kama" };
	static readonly int[] oldShopUnlock = { 0, 0, 8, 0, 30, 25 };
	static readonly int[] oldShopPrice = { 100, 150, 200, 150, 500, 300 };

	static void OldMenu()
	{
		var camera = Make("Camera");
		camera.tag = "MainCamera";
		var cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 3.2f;

		var mcGo = Make("MenuController");
		var mc = mcGo.AddComponent<MainMenuController>();
		mc.levelToLoad = levelNames[1];
		mc.ants = new List<int> { 0, 0, 2, 3, 4 };
		var stats = Make("Stats", mcGo);
		mc.levelNums = DigitSprites("Rank", stats, 3);
		mc.starNums = DigitSprites("Stars", stats, 4);
		mc.coinNumbers = DigitSprites("Coins", stats, 7);
		mc.comma1 = Sprite("Comma1", stats, "comma", false);
		mc.comma2 = Sprite("Comma2", stats, "comma", false);
		Button("PlayButton", mcGo, mcGo, "LoadGameLevel");

		// The side panel slides out and back in, and holds the shop: per item its price (the buy
		// button, hidden at the most one can hold), the count held, or the stars that unlock it.
		mc.ls = At(Make("SidePanel", mcGo), mc.xIn, 0, 0);
		ValueButton("SlideOutButton", mcGo, mcGo, "BackButton", true);
		ValueButton("SlideInButton", mcGo, mcGo, "BackButton", false);
		for (int i = 0; i < oldShopItems.Length; i++)
		{
			string item = oldShopItems[i], field = char.ToLower(item[0]) + item.Substring(1);
			var shop = Make(item + "Shop", mc.ls);
			var buy = ValueButton("Buy" + item, shop, mcGo, "Update" + item, 1);
			var total = Make(item + "Count", shop);
			var locked = Make(item + "Locked", shop);
			int price = oldShopPrice[i];
			var values = new Dictionary<string, object> {
				{ "Unlock", oldShopUnlock[i] }, { "Prices", new List<int> { price, price * 2, price * 3, price * 4, price * 5 } },
				{ "PriceObj", buy }, { "PriceNums", DigitSprites("Price", buy, 4) }, { "Comma", Sprite("Comma", buy, "comma", false) },
				{ "TotalObj", total }, { "TotalsNums", DigitSprites("Held", total, 1) },
				{ "UnlockObj", locked }, { "UnlockNums", DigitSprites("StarsNeeded", locked, 3) } };
			foreach (var v in values) typeof(MainMenuController).GetField(field + v.Key).SetValue(mc, v.Value);
		}

		// The level map: a pin per level, tagged for LevelSelect's ray through "Camera", in the corner the
		// debug menu leaves free; a pin shows its stars, its name and a mark once picked.
		var select = Make<LevelSelect>("LevelSelect");
		var names = System.Enum.GetNames(typeof(LevelSelectButtons.levels));
		for (int i = 0; i < names.Length; i++)
		{
			var pin = At(Box("Level_" + names[i], select.gameObject, new Vector3(0.4f, 0.4f, 0.4f), "LevelButton", 0), -5.4f + i % 4 * 0.5f, 3f - i / 4 * 0.5f, 5);
			pin.AddComponent<UISprite>().spriteName = "level_pin";
			var b = pin.AddComponent<LevelSelectButtons>();
			b.level = (LevelSelectButtons.levels)i;
			b.ls = select;
			b.done = Sprite("Done", pin, "level_done");
			b.star1 = Star("Star1", pin);
			b.star2 = Star("Star2", pin);
			b.star3 = Star("Star3", pin);
			select.levelButtons.Add(b);
			select.levelNames.Add(Label("Name", pin, names[i]).gameObject);
			select.levelNames[i].SetActive(false);
		}

		Make<TempMenu>("TempMenu");
	}

	/// <summary>A number's digit sprites, units first (MainMenuController switches them).</summary>
	static List<UISprite> DigitSprites(string name, GameObject parent, int count)
	{
		var row = Make(name, parent);
		var digits = new List<UISprite>();
		for (int d = 0; d < count; d++) digits.Add(Sprite("Digit" + d, row, "number_0", false).GetComponent<UISprite>());
		return digits;
	}

	static GameObject Star(string name, GameObject pin)
	{
		var star = Sprite(name, pin, "star_gold", false);
		star.AddComponent<ScaleImage>();
		return star;
	}

	/// <summary>A button the scene wired to a method taking a value (NGUI's UIButtonMessage hands on only the button).</summary>
	static GameObject ValueButton(string name, GameObject parent, GameObject target, string method, object value)
	{
		var go = Make(name, parent);
		var call = go.AddComponent<SceneValueButton>();
		call.target = target;
		call.functionName = method;
		call.value = value;
		return go;
	}
}

/// <summary>The scene's wiring of a button to a method with a value: a click calls target's method with it.</summary>
public class SceneValueButton : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public object value;

	void OnClick() { target.SendMessage(functionName, value); }
}
