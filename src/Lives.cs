/*
 * Tracks remaining lives and shows one lost-life icon per life lost, using the lives count as the
 * icon index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lives : MonoBehaviour
{
	public GameObject[] lostLifeIcons;
	public int lives = 3;
	// Use this for initialization
	void Start () {

		ResetLives();

	}

	public void ReduceLives()
	{
		// Decrement first: going from 3 to 2 shows icon 2.
		lives -= 1;
		lostLifeIcons[lives].SetActive(true);
	}
	
	public void IncreaseLives()
	{
		lostLifeIcons[lives].SetActive(false);
		lives += 1;
	}

	public void ResetLives()
	{
		lives = 3;
		foreach(var icon in lostLifeIcons)
		{
			icon.SetActive(false);
		}
	}
}
