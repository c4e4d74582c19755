/*
 * Toggles game audio mute, keeps the choice in PlayerPrefs "Muted" (unset reads as 0, unmuted),
 * and shows the button image opaque while muted.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MuteSound : MonoBehaviour
{
	public int muted;
	public float lastVolume = 0f;
	public AudioMixer audioMixer;
	// Use this for initialization
	void Start () {
		audioMixer.GetFloat("Volume", out lastVolume);
		muted = PlayerPrefs.GetInt("Muted");
		SetMuteButtonImageState();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void SetMuteButtonImageState()
	{
		if(muted == 0)
		{
            GetComponent<Image>().color = new Color(1,1,1,0);
			audioMixer.SetFloat("Volume", lastVolume);
		}
		else
		{
            GetComponent<Image>().color = new Color(1,1,1,1);
			// Saves the current mixer volume before silencing, so unmuting can restore it.
			audioMixer.GetFloat("Volume", out lastVolume);
			audioMixer.SetFloat("Volume", -80);
		}
	}

	public void ToggleMute()
	{
		if(muted == 0)
		{
			muted = 1;
		}
		else
		{
			muted = 0;
			// Only the unmute path plays this object's AudioSource.
			GetComponent<AudioSource>().Play();
		}
		SetMuteButtonImageState();
		PlayerPrefs.SetInt("Muted", muted);
	}
}
