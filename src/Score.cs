/*
 * Keeps the current and best score, copies both into optional Text fields each frame, and stores
 * the best score in PlayerPrefs "HighScore" as soon as it is beaten.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	public Text currentScoreGUI;
	public Text highScoreGUI;
	public int score;
	public int highScore;
	public bool clearHighScore;
	// Use this for initialization
	void Start ()
	{
		score = 0;
		// clearHighScore wipes the stored record before it is read.
		if(clearHighScore)
		{
			PlayerPrefs.SetInt("HighScore",0);
		}
		highScore = PlayerPrefs.GetInt("HighScore");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(currentScoreGUI)
		{
			currentScoreGUI.text = score.ToString();
		}
		if(highScoreGUI)
		{
			highScoreGUI.text = highScore.ToString();
		}
	}
	
	public void AddPoint(int point)
	{
		score += point;
		if(score > highScore)
		{
			highScore = score;
			PlayerPrefs.SetInt("HighScore",highScore);
		}
	}
	
	public void ResetScore()
	{
		score = 0;
	}
}
