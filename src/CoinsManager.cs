/*
 * Keeps the player's coin balance in one object that survives scene loads and is created from the
 * "CoinsManager" Resources prefab the first time a static member needs it. Add and Sub report the
 * change to AirSafetyWorldLogger when that logger exists, and both pass through AddValue, which
 * saves the balance to PlayerPrefs. AddValue then starts a coroutine that moves the displayed
 * balance toward the real one. Coins is the true balance, VisualizedCoins the shown one, and
 * GetCoinsAnim the part of the last change shown so far.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CoinsManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake; later copies remove themselves, so every static member reads this
	/// one object.
	/// </summary>
	public static CoinsManager instance;
	
	private int coins=0;
	private int visualizedCoins;
	
	/// <summary>
	/// How much of the latest change the display has counted; it ends equal to that change, for
	/// example 30 or -30.
	/// </summary>
	private int addedCoinsAnimation;
	
	AudioSource audioSource;
	
	public static int Coins{
		get{
			if(!instance)
				Init();
			return instance.coins;
		}
	}
	
	public static int VisualizedCoins{
		get{
			if(!instance)
				Init();
			return instance.visualizedCoins;
		}
	}
	
	public static int GetCoinsAnim(){
		if(!instance)
			Init();
		return instance.addedCoinsAnimation;
	}

	public static void ResetCoinsAnim(){
		if(!instance)
			Init();
		instance.addedCoinsAnimation=0;
	}
	
	private static void Init(){
		Instantiate(Resources.Load("CoinsManager"));
	}
	
	void Awake() {
		if (instance != null) {
			Destroy(this);
		} else {
			instance = this;
			DontDestroyOnLoad(this);
			audioSource=GetComponent<AudioSource>();
			
			// A player with no saved balance starts with 2000 coins.
			coins=visualizedCoins=PlayerPrefs.GetInt("Coins",2000);
		}
		
		visualizedCoins=coins;
		
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Values of zero or below leave the balance alone, but the reward is still logged.
	/// </summary>
	public static void Add(int value, AirSafetyWorldLogger.CoinSource source, bool enableSound=true){
		if(value>0){
			AddValue(value,enableSound);
		}
		if(AirSafetyWorldLogger.instance)
			AirSafetyWorldLogger.instance.SaveReceivedRewardEvent(source,value);
	}
	
	/// <summary>
	/// The price is passed as a positive number and turned negative for AddValue. A zero price
	/// changes nothing and is not logged.
	/// </summary>
	public static void Sub(int value,AirSafetyWorldLogger.AcquirableItemType itemType,string itemName, bool enableSound=true){
		if(value>0){
			AddValue(-value,enableSound);
			if(AirSafetyWorldLogger.instance)
				AirSafetyWorldLogger.instance.SaveMyFleetShopEvent(itemType,itemName,value);
		}
	}
	
	private static void AddValue(int value,bool enableSound=false){
		if(!instance)
			Init();
		// The real balance is saved at once. Only the display animates, from the balance before this
		// change; an animation still running gives way to it.
		instance.coins+=value;
		PlayerPrefs.SetInt("Coins",instance.coins);
		PlayerPrefs.Save();
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.SetCashAnim(value,0,enableSound));
	}
	
	private IEnumerator SetCashAnim(int value,float delay=0,bool enableSound=true){
		// coins already includes the change, so the start is the balance before it.
		var startValue=coins-value;
		var endValue=startValue+value;
		yield return new WaitForSeconds(delay);
		
		float wait=0.01f;
		// The step is value/15, so most changes take about 15 ticks. For 30 the step is 2 and i
		// runs 0, 2 … 28. For -30 the step is -2, and for 0 the loop is skipped. Each pause is 1.2
		// times longer than the one before.
		for(float i=0;(value<=0 ? i>value : i<value);i+=(value/15.0f)){
			addedCoinsAnimation=Mathf.RoundToInt(i);
			visualizedCoins=startValue+addedCoinsAnimation;
			if(enableSound)
				audioSource.Play();
			yield return new WaitForSeconds(wait);
			wait*=1.2f;
		}
		addedCoinsAnimation=value;
		visualizedCoins=endValue;
	}
	
}
