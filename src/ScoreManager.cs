/*
 * Adds and removes points: each call changes the stored HighScore balance that LevelSelection
 * spends and displays.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreManager : MonoBehaviour
{
    public int currentScore;
    public Text Score;
    public Text hScore;
    public Text target;

    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
             }
    public void addScore(int AddScoreValue)
    {
        
        currentScore = currentScore + AddScoreValue;
        // currentScore counts only this object's additions, while HighScore keeps the total across
        // sessions.
        PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("HighScore") + AddScoreValue);
    }
    public void minusScore(int minus)
    {
        // Only the stored balance drops here; currentScore is left unchanged.
        PlayerPrefs.SetInt("HighScore", PlayerPrefs.GetInt("HighScore") - minus);
    }
}
