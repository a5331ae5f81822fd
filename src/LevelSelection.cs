/*
 * Runs the level-selection screen, with PlayerPrefs holding all its state between scenes. Start
 * resets the mode flags, and Update then redraws the balance and the lock overlays for whichever
 * level group mode() turned on. Level buttons store that level's settings, wait behind the loading
 * panel, and load the GamePlay scene. Career levels go through the environment panel first. Lock
 * and Buy form a two-step purchase that spends the stored HighScore value and sets a LevelLock
 * key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// Price of the level last passed to Lock: NoCoins times the level index.
    /// </summary>
    public int coinsNo;
    public Text coins;

    /// <summary>
    /// Base price per index step, set in the Inspector; Lock multiplies it by the level index.
    /// </summary>
    public int NoCoins;
    public Text CoinsShow;
    public Text CoinsTotal;


    public GameObject unlockPanel;
    public GameObject LevelPanel;
    public GameObject envPanel;
    public Text highScore;
    /// <summary>
    /// Level buttons in order: entries 0 to 4 are the time-mode group and 5 to 9 the career group.
    /// Each one's child 1 is the overlay shown while that level is locked.
    /// </summary>
    public GameObject[] Levels;
    /// <summary>
    /// Level index chosen in Lock; Buy reads the copy saved in PlayerPrefs, not this field.
    /// </summary>
    public int index;
    public GameObject loading;
    public Text totalMoney;

    void Awake()
    {
        
    }
    // Use this for initialization
    void Start()
    {
        // Sound is restored only if another scene paused it and MainMenu's volume setting is still
        // on. Clearing volPause keeps the restore from running twice.
        if (PlayerPrefs.GetInt("volPause") == 1 && PlayerPrefs.GetInt("sysVolume") == 1)
        {

            AudioListener.volume = 1;
            PlayerPrefs.SetInt("volPause", 0);
        }
        // Both mode flags are cleared on every entry, so Update shows no level group until mode()
        // picks one. LevelLock6 is forced to 1, so the first career level is always open.
        PlayerPrefs.SetInt("position", 0);
        PlayerPrefs.SetInt("TimeMode", 0);
        PlayerPrefs.SetInt("CareerMode", 0);
        PlayerPrefs.SetInt("LevelLock6", 1);
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        // The same stored HighScore value feeds both labels. It serves as the player's coin
        // balance throughout this class and ScoreManager.
        highScore.text = "" + PlayerPrefs.GetInt("HighScore").ToString();
        totalMoney.text = "" + PlayerPrefs.GetInt("HighScore").ToString();

        PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("HighScore"));
 
        // Redrawn every frame so a purchase in Buy or a switch in mode() shows at once. Only the
        // group of the active mode is enabled, and the array needs at least ten entries once
        // career mode is on.
        if(PlayerPrefs.GetInt("TimeMode")==1)
        {
            // Levels[0] has no LevelLock check below, so its overlay is never changed here.
            Levels[0].gameObject.SetActive(true);
            Levels[1].gameObject.SetActive(true);
            Levels[2].gameObject.SetActive(true);
            Levels[3].gameObject.SetActive(true);
            Levels[4].gameObject.SetActive(true);
            // LevelLockN maps to Levels[N-1]: a value of 1 hides the overlay, and any other value,
            // including an unset key (0), shows it.
            if (PlayerPrefs.GetInt("LevelLock2") == 1)
            {
                
                Levels[1].gameObject.SetActive(true);
                Levels[1].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[1].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock3") == 1)
            {
                
                Levels[2].gameObject.SetActive(true);
                Levels[2].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[2].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock4") == 1)
            {
                
                Levels[3].gameObject.SetActive(true);
                Levels[3].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[3].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock5") == 1)
            {
                
                Levels[4].gameObject.SetActive(true);
                Levels[4].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[4].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("CareerMode") == 1)
        {
            Levels[5].gameObject.SetActive(true);
            Levels[6].gameObject.SetActive(true);
            Levels[7].gameObject.SetActive(true);
            Levels[8].gameObject.SetActive(true);
            Levels[9].gameObject.SetActive(true);
            // Start always sets this key to 1, so this branch normally hides Levels[5]'s overlay.
            if (PlayerPrefs.GetInt("LevelLock6") == 1)
            {
                Levels[5].gameObject.SetActive(true);
                Levels[5].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[5].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock7") == 1)
            {
                
                Levels[6].gameObject.SetActive(true);
                Levels[6].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[6].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock8") == 1)
            {
                
                
                Levels[7].gameObject.SetActive(true);
                Levels[7].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[7].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock9") == 1)
            {
                
                Levels[8].gameObject.SetActive(true);
                Levels[8].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[8].transform.GetChild(1).gameObject.SetActive(true);
            }
            if (PlayerPrefs.GetInt("LevelLock10") == 1)
            {
                
                Levels[9].gameObject.SetActive(true);
                Levels[9].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                Levels[9].transform.GetChild(1).gameObject.SetActive(true);
            }


        }
    }
    public void Mode()
    {
        

    }
    public void FreeRoamPlay()
    {
        loading.SetActive(true);
        // Invoke calls by method name, so renaming FreeRoam, or any target named in the other
        // Invoke calls, silently stops the call. The 2 s delay scales with Time.timeScale.
        Invoke("FreeRoam", 2f);
    }

    public void FreeRoam()
    {
        // Level 0 together with FreeMode 1 marks a free-roam session for the practice scene.
        PlayerPrefs.SetInt("FreeMode", 1);
        PlayerPrefs.SetInt("Level", 0);
        SceneManager.LoadScene("PracticeRCC");
        Time.timeScale = 1f;
    }
    public void CareerModeLoad()
    {
        Time.timeScale = 1f;
        loading.SetActive(true);
        Invoke("CareerMode", 2f);
    }
    /// <summary>
    /// Opens the level panel instead of loading a scene and clears FreeMode, so later level loads
    /// count as normal play.
    /// </summary>
    public void CareerMode()
    {
        Time.timeScale = 1f;
        LevelPanel.SetActive(true);
        highScore.text = "" + PlayerPrefs.GetInt("HighScore").ToString();
        PlayerPrefs.SetInt("FreeMode", 0);

    }
    public void Level1play()
    {
        loading.SetActive(true);
        Invoke("Level1",2f);
    }
    public void Level2play()
    {
        loading.SetActive(true);
        Invoke("Level2", 2f);
    }
    public void Level3play()
    {
        loading.SetActive(true);
        Invoke("Level3", 2f);
    }
    public void Level4play()
    {
        loading.SetActive(true);
        Invoke("Level4", 2f);
    }
    public void Level5play()
    {
        loading.SetActive(true);
        Invoke("Level5", 2f);
    }
    /// <summary>
    /// Career levels skip the loading delay because they only open the environment panel; the
    /// loading panel appears later in environment().
    /// </summary>
    public void Level6play()
    {
        Level6();
                
    }
    public void Level7play()
    {
        Level7();
    }
    public void Level8play()
    {
        Level8();

    }
    public void Level9play()
    {
        Level9();

    }
    public void Level10play()
    {
        Level10();

    }
    /// <summary>
    /// Time-mode levels write Level, Target and two rewards, fix Env to 1, then load GamePlay
    /// directly. Level 1 example: target 200, rewards 150 and 100.
    /// </summary>
    public void Level1()
    {
        PlayerPrefs.SetInt("Level", 1);

        PlayerPrefs.SetInt("Target", 200);

        PlayerPrefs.SetInt("Reward", 150);
        PlayerPrefs.SetInt("Reward2", 100);
        PlayerPrefs.SetInt("Env", 1);



        SceneManager.LoadScene("GamePlay");
        // LoadScene finishes switching only after the current frame, so this line still runs and
        // resets the time scale.
        Time.timeScale = 1f;
    }
    public void Level2()
    {
        PlayerPrefs.SetInt("Level", 2);
        PlayerPrefs.SetInt("Target", 250);
        PlayerPrefs.SetInt("Reward", 200);
        PlayerPrefs.SetInt("Reward2", 100);
        PlayerPrefs.SetInt("Env", 1);


        SceneManager.LoadScene("GamePlay");
        Time.timeScale = 1f;
    }
    public void Level3()
    {
        PlayerPrefs.SetInt("Level", 3);
        PlayerPrefs.SetInt("Target", 300);
        PlayerPrefs.SetInt("Reward", 300);
        PlayerPrefs.SetInt("Reward2", 100);
        PlayerPrefs.SetInt("Env", 1);


        SceneManager.LoadScene("GamePlay");
        Time.timeScale = 1f;
    }
    public void Level4()
    {
        PlayerPrefs.SetInt("Level", 4);
        PlayerPrefs.SetInt("Target", 400);
        PlayerPrefs.SetInt("Reward", 400);
        PlayerPrefs.SetInt("Reward2", 100);
        PlayerPrefs.SetInt("Env", 1);



        SceneManager.LoadScene("GamePlay");
        Time.timeScale = 1f;
    }
    public void Level5()
    {
        PlayerPrefs.SetInt("Level", 5);
        PlayerPrefs.SetInt("Target", 500);
        PlayerPrefs.SetInt("Reward", 500);
        PlayerPrefs.SetInt("Reward2", 100);
        PlayerPrefs.SetInt("Env", 1);



        SceneManager.LoadScene("GamePlay");
        Time.timeScale = 1f;

    }
    /// <summary>
    /// Career levels store a target, a reward and three position values, for example 300/200/100
    /// here. They do not load a scene: envPanel opens, and environment() finishes the load once an
    /// environment is chosen.
    /// </summary>
    public void Level6()
    {

        PlayerPrefs.SetInt("Level", 6);
        PlayerPrefs.SetInt("Target", 600);
        PlayerPrefs.SetInt("Reward", 400);
        PlayerPrefs.SetInt("position1", 300);
        PlayerPrefs.SetInt("position2", 200);
        PlayerPrefs.SetInt("position3", 100);
        envPanel.SetActive(true);


        Time.timeScale = 1f;
    }
    public void Level7()
    {
        PlayerPrefs.SetInt("Level", 7);
        PlayerPrefs.SetInt("Target", 700);
        PlayerPrefs.SetInt("Reward", 500);
        PlayerPrefs.SetInt("position1", 400);
        PlayerPrefs.SetInt("position2", 300);
        PlayerPrefs.SetInt("position3", 200);
        envPanel.SetActive(true);

        Time.timeScale = 1f;


    }
    public void Level8()
    {
        PlayerPrefs.SetInt("Level", 8);
        PlayerPrefs.SetInt("Target", 800);
        PlayerPrefs.SetInt("Reward", 800);
        PlayerPrefs.SetInt("position1", 500);
        PlayerPrefs.SetInt("position2", 400);
        PlayerPrefs.SetInt("position3", 300);
        envPanel.SetActive(true);


        Time.timeScale = 1f;
    }
    public void Level9()
    {
        PlayerPrefs.SetInt("Level", 9);
        PlayerPrefs.SetInt("Target", 900);
        PlayerPrefs.SetInt("Reward", 800);
        PlayerPrefs.SetInt("position1", 600);
        PlayerPrefs.SetInt("position2", 500);
        PlayerPrefs.SetInt("position3", 400);
        envPanel.SetActive(true);


        Time.timeScale = 1f;
    }
    public void Level10()
    {
        PlayerPrefs.SetInt("Level", 10);
        PlayerPrefs.SetInt("Target", 900);
        PlayerPrefs.SetInt("Reward", 800);
        PlayerPrefs.SetInt("position1", 1000);
        PlayerPrefs.SetInt("position2", 700);
        PlayerPrefs.SetInt("position3", 600);
        envPanel.SetActive(true);



        Time.timeScale = 1f;
    }

    /// <summary>
    /// First step of a purchase: it prices the level, shows the price next to the current balance,
    /// and opens the unlock panel. Price and index go into PlayerPrefs for Buy. For example,
    /// NoCoins 500 and i 3 give 1500.
    /// </summary>
    public void Lock(int i)
    {
        index=i;
        coinsNo = NoCoins * index;
        CoinsShow.text = "" + coinsNo.ToString();
        CoinsTotal.text = "" + PlayerPrefs.GetInt("HighScore").ToString();

        unlockPanel.SetActive(true);
        PlayerPrefs.SetInt("coins", coinsNo);
        PlayerPrefs.SetInt("index", index);
    }
    /// <summary>
    /// Values other than 1 or 2 leave Env at whatever a level method or an earlier pick stored, and
    /// the scene still loads after 1 s.
    /// </summary>
    public void environment(int j)
    {
        if (j == 1)
        {
            PlayerPrefs.SetInt("Env", 1);

        }
        else if (j == 2)
        {
            PlayerPrefs.SetInt("Env", 2);

        }
        loading.SetActive(true);
        Invoke("gamePlay", 1f);
    }
    public void mode(int k)
    {
        // Sets one flag and clears the other, so a later pick replaces an earlier one without
        // reopening the screen.
        if (k == 1)
        {
            PlayerPrefs.SetInt("TimeMode", 1);
            PlayerPrefs.SetInt("CareerMode", 0);

        }
        else if (k == 2)
        {
            PlayerPrefs.SetInt("CareerMode", 1);
            PlayerPrefs.SetInt("TimeMode", 0);

        }
    }
    public void gamePlay()
    {
        SceneManager.LoadScene("GamePlay");
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Runs only if the saved price is no more than the balance; an equal amount is enough.
    /// Otherwise nothing changes and the unlock panel stays open. Example: balance 2000 and price
    /// 1500 leave 500.
    /// </summary>
    public void Buy()
    {
        if (PlayerPrefs.GetInt("coins") <= PlayerPrefs.GetInt("HighScore"))
        {
            unlockPanel.SetActive(false);
            PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("HighScore") - PlayerPrefs.GetInt("coins"));

            // Hides the overlay at once; the LevelLock key set below keeps it hidden when Update
            // redraws.
            Levels[PlayerPrefs.GetInt("index")].transform.GetChild(1).gameObject.SetActive(false);

            // Index i unlocks LevelLock(i+1), matching how Update reads Levels[i]. Index 0 and
            // indices above 9 set no key, so after a redraw the overlay comes back.
            if (PlayerPrefs.GetInt("index") == 1)
            {
                PlayerPrefs.SetInt("LevelLock2", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 2)
            {
                PlayerPrefs.SetInt("LevelLock3", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 3)
            {
                PlayerPrefs.SetInt("LevelLock4", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 4)
            {
                PlayerPrefs.SetInt("LevelLock5", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 5)
            {
                PlayerPrefs.SetInt("LevelLock6", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 6)
            {
                PlayerPrefs.SetInt("LevelLock7", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 7)
            {
                PlayerPrefs.SetInt("LevelLock8", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 8)
            {
                PlayerPrefs.SetInt("LevelLock9", 1);
            }
            else if (PlayerPrefs.GetInt("index") == 9)
            {
                PlayerPrefs.SetInt("LevelLock10", 1);
            }

        }
    }
    public void backToPanel()
    {
        // Only shows a video ad; no panel is changed here.
        AdManager.VideoAds();
    }
    public void ToPanel2()
    {
        LevelPanel.SetActive(true);
    }
    /// <summary>
    /// The ad call comes before the scene load, which happens in the same call.
    /// </summary>
    public void ToVehicleSelection()
    {
        AdManager.VideoAds();
        SceneManager.LoadScene("VehicleSelection");
    }
    public void vehicleSelect()
    {
        PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("HighScore"));
        SceneManager.LoadScene("VehicleSelection");
    }



}
