/*
 * Keeps a life count, capped at 7, in PlayerPrefs and refills one life per 1800 seconds, measured
 * from a stored "OldTime" timestamp. GetLife loads the static count and refills it, and the other
 * methods change the count and write it back.
 */
using UnityEngine;

public class LifeScript : MonoSingleton<LifeScript>  
{

	public static int lifes;
	public static bool PlayerDead = true;
	public float timetoNextLife;
	public static bool debugging;


	void Awake (){
			
	}


	public void GetLife(){
		if (PlayerPrefs.HasKey ("lifes")) {
						lifes = PlayerPrefs.GetInt ("lifes");
						System.DateTime oldTime = GetOldTime ();
						System.TimeSpan dif = System.DateTime.Now - oldTime;
						float total = (float)dif.TotalSeconds;

						// For example, 4000 seconds elapsed adds 2 lives and moves OldTime forward
						// by 3600 seconds. The leftover 400 seconds count toward the next life,
						// leaving 1400 seconds to wait.
						if ((int)total / 1800 >= 1) {
								lifes += (int)total / 1800;
								PlayerPrefs.SetInt ("lifes", lifes);
								PlayerPrefs.SetString ("OldTime", oldTime.AddSeconds ((int)total / 1800 * 1800).ToString ());
				
						}

						   // At the cap the timestamp is reset to now, so time spent at full lives
						   // earns nothing.
						   if (lifes >= 7) {
									StoreTime ();
									lifes = 7;
									PlayerPrefs.SetInt ("lifes", lifes);
									
								} else {
									timetoNextLife = 1800 - total % 1800;
									}

				} else {
					// On the first run, with no saved key, the player starts with full lives.
					timetoNextLife = 1800;
					lifes = 7;
					PlayerPrefs.SetInt ("lifes", lifes);
					StoreTime ();
				}
	}


	public void AddLife()
	{
			Debug.Log("LifeAdded");
			if (lifes < 7) {
					PlayerPrefs.SetInt ("lifes", lifes);
					lifes = lifes + 1;
				}
				StoreTime ();
	}

	public void Debugit(){
		Debug.Log (lifes);
	}
	public void MinusSLife(){
		if (lifes > 0) {
						// With debugging set, the count is saved without being lowered; after
						// this, any count above 6 is cut to 6.
						if(!debugging){
				lifes = lifes - 1; }
						PlayerPrefs.SetInt ("lifes", lifes);
				}
		if (lifes > 6) {
					Debug.Log("Minus");
						lifes = 6;
						PlayerPrefs.SetInt ("lifes", lifes);
				}
	}

	public void StoreTime(){
		PlayerPrefs.SetString("OldTime", System.DateTime.Now.ToString ());
		PlayerPrefs.SetInt ("lifes", lifes);
	}

	public System.DateTime GetOldTime(){
			string str = PlayerPrefs.GetString ("OldTime");
				System.DateTime result;
				// A string that cannot be parsed leaves result at the default DateTime.
				System.DateTime.TryParse (str, out result);
				return result;

				}
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () {
	}
}
