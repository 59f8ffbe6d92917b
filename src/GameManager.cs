/*
 * Runs one round of the game and the persistent upgrade shop. Start loads the saved coin balance,
 * upgrade prices, fire spacing and bullet power from PlayerPrefs, clamps them to starting limits
 * and fills the UI texts. Enemies report bullet hits and wheel contact through the static
 * instance, which drives the score and GameEnd. Each purchase spends coins, raises that upgrade's
 * price by 10 and saves the balance, price and upgraded value at once, so they survive the scene
 * reload in RestartBtn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour {
	public static GameManager instance;
	public GameObject tapToRestart;
	public GameObject fireButton;
	public GameObject enemy;
	 
	/// <summary>
	/// Fetched from the enemy object in Start; GameEnd uses it to stop spawning.
	/// </summary>
	EnemyGernator enemyGernator;

	public GameObject cannonBarrel;
	BarrelScript barrelScript;
	public static int score;

	public Text scoreText;
	public static float bulletSpacing;
	public Text fireSpeedText;
	public static float bulletPower;
	public Text bulletPowerText;

	public Text buyBulletSpacing;
	public Text buyBulletPower;
	
	public Text diamondscoreText;
	int diamondScore;

	/// <summary>
	/// The current price of the next speed upgrade; setBuySpeedUp replaces this 10 with the saved
	/// value in Start.
	/// </summary>
	int coinToBulletSpacing = 10;
	/// <summary>
	/// Stays 0 until setBuyPowerUp loads it in Start, so Start must run before any power purchase.
	/// </summary>
	int coinToPowerUp;

	public GameObject img1;
	public GameObject img2;
	public GameObject img3;
	public GameObject powerUpMenu;
	public GameObject tapToStart;
	public GameObject enemyGern;
	// Use this for initialization
	void Start () {
		// These three loads run first, so the balance and both prices are known before the texts
		// below use them.
		loadCoin ();
		setBuySpeedUp ();
		setBuyPowerUp ();
		instance = this;
		score = 0;
		scoreText.text = score.ToString ();
		tapToRestart.SetActive (false);
		enemyGernator = enemy.GetComponent<EnemyGernator>();
		barrelScript = cannonBarrel.GetComponent<BarrelScript>();
		// A saved spacing below 0.2 is kept; otherwise the spacing resets to 0.2 and is saved.
		if(loadFireSpeed() < 0.2f)
		{
			bulletSpacing = loadFireSpeed();
		}
		else
		{
			bulletSpacing = .2f;
			saveFireSpeed();
		}
		// Shows spacing as bullets per second: 0.2 gives 21 - 20 = 1.0 BPS, and one purchase
		// (0.195) gives 1.5 BPS.
		float temp = 21.0f - (bulletSpacing *100.0f);
		fireSpeedText.text = temp.ToString("F1") + "  BPS";
		// PlayerPrefs.GetFloat returns 0 for a missing key, so on a first run the power falls back
		// to the 0.00001 floor.
		if(loadFirePower() > .00001f)
		{
			bulletPower = loadFirePower ();
		}
		else
		{
			bulletPower = .00001f;
			saveFirePower ();
		}
		// Shows power as a percentage: 0.00001 gives round(1)/100 = 0.01 %, and after one purchase
		// 0.00101 gives 1.01 %.
		float Temp = Mathf.Round (bulletPower * 100000.0f) / 100.0f;
		bulletPowerText.text = Temp.ToString () + "  %";
		diamondscoreText.text = diamondScore.ToString ();
		Advertisement.Initialize ("YOUR_GAME_ID",false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// The space key is a keyboard shortcut for the speed purchase.
		if(Input.GetKeyDown("space"))
		{
			IncreaseFireSpeed ();
		}
	}

	public void GameEnd() {
		// tapToRestart shows once the round has ended, so a ball that touches the wheel again does nothing.
		if (tapToRestart.activeSelf) {
			return;
		}
		Cannon.inst.SendMessage("CannonGameEnd");
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
		tapToRestart.SetActive (true);
		fireButton.SetActive (false);
		// Stopping the generator and the barrel ends spawning and firing, while the shown restart
		// prompt takes over input.
		enemyGernator.StopGenrating ();
		barrelScript.StopFiring ();
	}

	public void RestartBtn(){
		int temp = 0;
		// The integer Range excludes its upper bound, so this yields 0 or 1 and picks one of the
		// two gameplay scenes with equal chance.
		temp = UnityEngine.Random.Range(0,2);
		if (temp == 0) {
			SceneManager.LoadScene ("GamePlay");
		}
		if (temp == 1) {
			SceneManager.LoadScene ("GamePlay1");
		}
	}

	public void UpdateScore(){
		score++;
		scoreText.text = score.ToString ();
	}

	public void IncreaseFireSpeed(){
		// loadCoin reloads diamondScore from PlayerPrefs, so the check uses the saved balance.
		// Prices rise 10, 20, 30 and so on, and spacing drops by 0.005 for each purchase.
		if (loadCoin () >= coinToBulletSpacing) {
			diamondScore -= coinToBulletSpacing;
			coinToBulletSpacing += 10;
			saveCoin ();
			saveFireSpeedCoin ();
			bulletSpacing -= .005f;
			saveFireSpeed ();
			float temp = 21.0f - (bulletSpacing *100.0f);
			fireSpeedText.text = temp.ToString("F1") + "  BPS";
			diamondscoreText.text = loadCoin ().ToString ();
			setBuySpeedUp ();
			diamondscoreText.text = diamondScore.ToString ();
		}
	}
	public void IncreaseFirePower(){
		// Works like IncreaseFireSpeed, but each purchase adds 0.001 to bulletPower.
		if (loadCoin () >= coinToPowerUp) {
			diamondScore -= coinToPowerUp;
			coinToPowerUp += 10;
			saveCoin ();
			saveFirePowerCoin ();
			bulletPower += .001f;
			saveFirePower ();
			bulletPowerText.text = bulletPower.ToString ();
			float Temp = Mathf.Round (bulletPower * 100000.0f) / 100.0f;
			bulletPowerText.text = Temp.ToString () + "  %";
			setBuyPowerUp ();
			diamondscoreText.text = diamondScore.ToString ();
		}
	}


	void saveFireSpeed(){
		PlayerPrefs.SetFloat ("firespeed", bulletSpacing);
	}
	float loadFireSpeed(){
		float loadedValue = 0;
		if (!PlayerPrefs.HasKey ("firespeed")) {
			loadedValue = 0.2f;
			PlayerPrefs.SetFloat ("firespeed", bulletSpacing);
			print ("this line");

		} else {
			loadedValue = PlayerPrefs.GetFloat ("firespeed");
		}
		return loadedValue;
	}

	void saveFireSpeedCoin(){
		PlayerPrefs.SetInt ("firespeedCoin", coinToBulletSpacing);
	}
	float loadFireSpeedCoin(){
		if (!PlayerPrefs.HasKey ("firespeedCoin")) {
			coinToBulletSpacing = 10;
			PlayerPrefs.SetInt ("firespeedCoin", coinToBulletSpacing);
			print ("this line");
		} else {
			coinToBulletSpacing =  PlayerPrefs.GetInt ("firespeedCoin");
		}
		return coinToBulletSpacing;
	}



	//Firepower
	void saveFirePower(){
		if (!PlayerPrefs.HasKey ("firepower")) {
			PlayerPrefs.SetFloat ("firepower", bulletPower);
		}
		else
		{
			PlayerPrefs.SetFloat ("firepower", bulletPower);
		}

	}
	/// <summary>
	/// Returns 0 when the key is missing; Start relies on this to apply its floor.
	/// </summary>
	float loadFirePower(){
		return PlayerPrefs.GetFloat ("firepower");
	}

	void saveFirePowerCoin(){
		PlayerPrefs.SetInt ("firePowerCoin", coinToPowerUp);
	}
	float loadFirePowerCoin(){
		if (!PlayerPrefs.HasKey ("firePowerCoin")) {
			coinToPowerUp = 10;
			PlayerPrefs.SetInt ("firePowerCoin", coinToPowerUp);
		} else {
			coinToPowerUp = PlayerPrefs.GetInt ("firePowerCoin");
		}
		return  coinToPowerUp;
	}

	int loadCoin(){
		if (!PlayerPrefs.HasKey ("coins")) {
			diamondScore = 0;
			PlayerPrefs.SetInt ("coins",diamondScore);
			print ("this line ");
		}
		else {
			diamondScore = PlayerPrefs.GetInt ("coins");
		}
		return diamondScore;
	}
	void saveCoin(){
		PlayerPrefs.SetInt ("coins",diamondScore);
	}

	public void UpdateDiamond(int coinValue){
		// Saved at once, so coins picked up mid-round persist even if the round ends.
		diamondScore  = diamondScore + coinValue;
		diamondscoreText.text = diamondScore.ToString();
		print (diamondScore);
		saveCoin ();
		
	}


	/// <summary>
	/// Each of these three buttons shows one of the three panel images and hides the other two.
	/// </summary>
	public void SpeedBtn(){
		img1.SetActive (true);
		img2.SetActive (false);
		img3.SetActive (false);
	}
	public void PowerBtn(){
		img3.SetActive (false);
		img2.SetActive (true);
		img1.SetActive (false);
	}
	public void OfflineEarning(){	
		img1.SetActive (false);
		img2.SetActive (false);
		img3.SetActive (true);

	}

	public void GameStart(){
		powerUpMenu.SetActive (false);
		enemyGern.SetActive (true);
		tapToStart.SetActive (false);
	}
	void setBuySpeedUp(){
		buyBulletSpacing.text = loadFireSpeedCoin().ToString();
	}
	void setBuyPowerUp(){
		buyBulletPower.text = loadFirePowerCoin ().ToString ();
	}
}
