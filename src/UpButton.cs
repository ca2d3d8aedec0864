/*
 * Price display for an unlock or upgrade button. Each LateUpdate reads coins and crystals from
 * NewMenuController, picks which labels to show and the price, and writes that price to
 * NumberCounter.targetNumber. An unlock always shows the crystal price. An upgrade shows the coin
 * price when the player has enough coins, and the crystal price otherwise.
 */
using UnityEngine;

public class UpButton : MonoBehaviour {
	public bool isUnlock;
	public int value;
	public int valueCrystals;
	public int valueCoins;
	public GameObject labelUnlock;
	public GameObject labelUpgrade;
	public GameObject labelCoin;
	public GameObject labelCrystal;
	public GameObject numberCounter;
	private NewMenuController mc;
	private int coins;
	private int crystals;
	public bool update = true;
	void Start () {
	}
	
	void OnEnable () {
		// mc is cached here, and LateUpdate reads from it every frame.
		mc = NewMenuController.Instance;
		coins = mc.coins;
		crystals =mc.crystals;
	}
	public void SetPrice(){
		if(coins < value){
		}
	}
	void LateUpdate(){
		coins = mc.coins;
		crystals =mc.crystals;
		update = true;
		int coinval = valueCoins;
		int crystval = valueCrystals;
		if(update){
			update = false;
		if(isUnlock){
		labelUnlock.SetActive(true);
		labelUpgrade.SetActive(false);
		labelCoin.SetActive(false);
		labelCrystal.SetActive(true);
		// value is rewritten every frame, so anything set on it elsewhere is replaced.
		value = valueCrystals;
		}else{
		labelUnlock.SetActive(false);
		labelUpgrade.SetActive(true);
		// Example: with valueCoins 300 and 250 coins, the crystal label shows and value becomes
		// valueCrystals; with exactly 300 coins, the coin label shows, since equal counts as
		// affordable.
		if(coinval > coins){
		labelCrystal.SetActive(true);
		labelCoin.SetActive(false);
		value = crystval;
		}else{
		labelCrystal.SetActive(false);
		labelCoin.SetActive(true);
		value = coinval;
		}
		}
		numberCounter.GetComponent<NumberCounter>().targetNumber = value;
		}
	}
}
