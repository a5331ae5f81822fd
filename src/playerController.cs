/*
 * A Unity component for a racer that reacts to collisions and triggers. Hitting a wrong-direction
 * wall shows a warning for two seconds. Crossing the finish trigger records the finishing place,
 * unlocks the next level and adds rewards through ScoreManager. Touching word pickups reveals
 * letters. Most state sits in PlayerPrefs ("position", "pick", "Level", "Env" and reward keys),
 * which player and opponent instances share: opponents that finish first raise "position" before
 * the player reads it.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Guarantees an AudioSource exists, so the GetComponent call in Start finds one for the pickup
/// sounds.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class playerController : MonoBehaviour {

	public GameObject character,ragDoll,PlayerCars,bike;
	public GameObject levelComplete,positionPanel,rewardPanel;
	public GameObject[] barrier;
	public GameObject[] wordImage;
	public ScoreManager sm;
	public GameObject[] words;
	/// <summary>
	/// Counts entries into the finish trigger; it is only printed.
	/// </summary>
	public int i;
	public GameObject wrong;
	/// <summary>
	/// The next child of the touched word object to reveal. It starts at 1, so pickups never enable
	/// child 0, and every word tag shares this counter.
	/// </summary>
	public int index=1;
	public Text pos,rewardText,reward2Text,posReward;
	private AudioSource audio;

	void Start()
	{
		audio = GetComponent<AudioSource> (); // getting the audio component 
	}

	void Update()
	{

		// Writes "position" back unchanged every frame, so its value never changes here.
		PlayerPrefs.SetInt ("position", PlayerPrefs.GetInt ("position"));
	}

	public void close(){
		
		wrong.SetActive (false);
	}


	void OnCollisionEnter(Collision other){

		if (other.gameObject.tag == "wrongDirection") {
			wrong.SetActive (true);
			// Invoke looks the method up by its name string, so renaming close stops the warning
			// from hiding.
			Invoke ("close", 2);
		}

		if (other.gameObject.tag == "Player") {
		}
	}


	void OnTriggerEnter(Collider other)
	{ if (other.gameObject.tag == "finish") {

			i = i + 1;
			if (this.gameObject.tag == "Player") {
				


				if (PlayerPrefs.GetInt ("Env") == 1) {  // will set barrier unactive of the corresponding environment
					
					barrier [0].SetActive (false);
				} else if (PlayerPrefs.GetInt ("Env") == 2) {
					
					barrier [1].SetActive (false);
				}
					
				// Levels 1–5 finish without ranking: they unlock level+1, show the reward panel
				// and add "Reward" to the score.
				if(PlayerPrefs.GetInt("Level")==1 || PlayerPrefs.GetInt("Level")==2 || PlayerPrefs.GetInt("Level")==3 || PlayerPrefs.GetInt("Level")==4 || PlayerPrefs.GetInt("Level")==5) // will unlock the next level of the game and set all the variables according to it
					
				{
					if (PlayerPrefs.GetInt ("Level") == 1) {
						
						PlayerPrefs.SetInt ("LevelLock2", 1);   
						
					}
					else if (PlayerPrefs.GetInt ("Level") == 2) {
						
						PlayerPrefs.SetInt ("LevelLock3", 1);

					} else if (PlayerPrefs.GetInt ("Level") == 3) {
						
						PlayerPrefs.SetInt ("LevelLock4", 1);
					}
					else if (PlayerPrefs.GetInt ("Level") == 4) {
						
						PlayerPrefs.SetInt ("LevelLock5", 1);
					}
					else if (PlayerPrefs.GetInt ("Level") == 5) {
						
						PlayerPrefs.SetInt ("LevelLock6", 1);
					
					}



						levelComplete.SetActive (true);   // will set panel to next level fully set up
					
						AudioListener.volume = 0f;       // Audio of simulation off
					
						PlayerPrefs.SetInt ("volPause", 1);  // set Simulation pause for this level complete
					

						sm.addScore(PlayerPrefs.GetInt("Reward"));   // will set rewards according to the simulation Scene
				
						rewardText.text = "" + PlayerPrefs.GetInt ("Reward");
				
						rewardPanel.SetActive (true);
				
						// A timeScale of 0 freezes physics and scaled time; the panels are
						// activated first so they appear over the frozen scene.
						Time.timeScale = 0;


				// "pick" is set only once enough letters of a word are collected, so the "Reward2"
				// bonus depends on the pickups below.
				if (PlayerPrefs.GetInt ("pick") == 1) {   // to check whether word has picked in the game
					
					sm.addScore(PlayerPrefs.GetInt("Reward2")); // will set rewards according to the word present
						
					reward2Text.text = "Word Collect Reward $" + PlayerPrefs.GetInt ("Reward2");
						
				}


					} else {

						print (i);

						// The player's place is the number of opponents already finished plus one.
						// For example, if "position" starts at 0 and two opponents finish first,
						// it becomes 3 and "position3" is paid.
						PlayerPrefs.SetInt ("position", PlayerPrefs.GetInt ("position") + 1);

						pos.text = "Position  " + PlayerPrefs.GetInt ("position");

					if(PlayerPrefs.GetInt("Level")==6)     
						
					{
						
						PlayerPrefs.SetInt ("LevelLock7", 1);
					}
					else if (PlayerPrefs.GetInt ("Level") == 7) {
						
						PlayerPrefs.SetInt ("LevelLock8", 1);
					}
					else if (PlayerPrefs.GetInt ("Level") == 8) {
						
						PlayerPrefs.SetInt ("LevelLock9", 1);
					}
					else if (PlayerPrefs.GetInt ("Level") == 9) {
						
						PlayerPrefs.SetInt ("LevelLock10", 1);
					}




						// Only places 1–3 earn a reward; from fourth place on, posReward keeps its
						// previous text.
						if (PlayerPrefs.GetInt ("position") == 1) {

							
							sm.addScore (PlayerPrefs.GetInt ("position1")); // will set rewards eaccoeding to the position of player
							posReward.text = "REWARD  "+PlayerPrefs.GetInt ("position1");
						} 
						else if (PlayerPrefs.GetInt ("position") == 2) {
							sm.addScore (PlayerPrefs.GetInt ("position2"));
							posReward.text = "REWARD  "+PlayerPrefs.GetInt ("position2");
						} 
						else if (PlayerPrefs.GetInt ("position") == 3) {
						
							sm.addScore (PlayerPrefs.GetInt ("position3"));
						
							posReward.text = "REWARD  "+PlayerPrefs.GetInt ("position3");
						} 

					levelComplete.SetActive (true);
					positionPanel.SetActive (true);


						AudioListener.volume = 0f;


						PlayerPrefs.SetInt ("volPause", 1);

						Time.timeScale = 0;
					}

			} 



			else if (this.gameObject.tag == "opponent") {  // for opponents calculation of position
				PlayerPrefs.SetInt ("position", PlayerPrefs.GetInt ("position") + 1);
				// Untagging makes later trigger entries skip the opponent branch, so each opponent
				// is counted only once.
				this.gameObject.tag = "Untagged";
			}
		}


		else if (other.gameObject.tag == "word1") {
			audio.Play ();
			wordImage [0].SetActive (true);
			// With index starting at 1, this reveals children 1–5. The fourth pickup, at index 4,
			// sets "pick". Past the cap, the sound and word image still play but nothing is hidden
			// or revealed.
			if (index < 6) {
				
				// Hides the pickup so it cannot trigger again.
				other.gameObject.SetActive (false);    // will set all the set of picking words and activate required words when picked.
				words [0].transform.GetChild (index).gameObject.SetActive (true);
				if (index == 4) {
					
					PlayerPrefs.SetInt ("pick", 1);
				}
				index = index + 1;

			}




		} else if (other.gameObject.tag == "word2") {		// same process to all the words.
			audio.Play ();
			wordImage [1].SetActive (true);
			// word2 has a lower cap: it reveals children 1–4 and sets "pick" on the third pickup.
			if (index < 5) {



				other.gameObject.SetActive (false);

				words [1].transform.GetChild (index).gameObject.SetActive (true);
				if (index == 3) {
					
					PlayerPrefs.SetInt ("pick", 1);
				}
				index = index + 1;
			}

		} else if (other.gameObject.tag == "word3") {
			audio.Play ();
			wordImage [2].SetActive (true);
			if (index < 6) {
				
				Debug.Log ("word3");

				other.gameObject.SetActive (false);

				words [2].transform.GetChild (index).gameObject.SetActive (true);
				if (index == 4) {
					
					PlayerPrefs.SetInt ("pick", 1);
				}
				index = index + 1;
			}
		} else if (other.gameObject.tag == "word4") {
			audio.Play ();
			wordImage [3].SetActive (true);
			// word4 reveals children 1–8 and sets "pick" on the seventh pickup, at index 7.
			if (index < 9) {
				
				other.gameObject.SetActive (false);

				words [3].transform.GetChild (index).gameObject.SetActive (true);
				if (index == 7) {
					
					PlayerPrefs.SetInt ("pick", 1);
				}
				index = index + 1;
			}
		} else if (other.gameObject.tag == "word5") {
			audio.Play ();
			wordImage [4].SetActive (true);
			// word5 uses the same caps as word4: children 1–8, with "pick" set at index 7.
			if (index < 9) {
				
				other.gameObject.SetActive (false);

				words [4].transform.GetChild (index).gameObject.SetActive (true);
				if (index == 7) {
					
					PlayerPrefs.SetInt ("pick", 1);
				}
				index = index + 1;
			}
		} 
	}
}
