/*
 * Drives one clickable sprite through fade-in, active, fade-out and inactive states, with optional
 * spin and color cycling. Update does nothing while PlayerPrefs "Paused" is 1; a left click on its
 * collider starts a fade-out and sends ShapeClicked with the object's name upward.
 */
using UnityEngine;

public class Shape : MonoBehaviour
{
	public enum State {Inactive, Active, FadeIn, FadeOut}
	State currentState = State.FadeIn;
	
	public Color color = Color.white;
	public float spin = 0;
	public bool enableSpin = false;
	float fadeInSpeed = 10;
	float fadeOutSpeed = 10;
	SpriteRenderer spriteRenderer;
	float fadeProgress = 0;
	bool allowInput;

	bool enableShiftingColor;
	Color colorOne = Color.white;
	Color colorTwo = Color.red;
	bool fadeForward = true;
	float faderProgress = 0;
	float fadeColorSpeed = 1;
	
	// Use this for initialization
	void Start ()
	{
		colorOne = ShapeGenerator.GetRandomColor();
		colorTwo = ShapeGenerator.GetRandomColor();
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Starts transparent; the default state is FadeIn, so it appears without any call.
		color.a = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(PlayerPrefs.GetInt("Paused") == 1)
		{
			return;
		}
		if(enableShiftingColor)
		{
			if(currentState == State.Active || currentState == State.FadeIn)
			{
				// Ping-pongs faderProgress between 0 and 1; at each end the color just left behind
				// is replaced by a new random one, so the next leg heads somewhere new.
				color = Color.Lerp(colorOne, colorTwo, faderProgress);
				if(fadeForward && faderProgress < 1)
				{
					faderProgress += (Time.deltaTime * fadeColorSpeed);
				}
				else if(fadeForward && faderProgress >= 1)
				{
					faderProgress = 1;
					fadeForward = false;
					colorOne = ShapeGenerator.GetRandomColor();
				}
				else if(!fadeForward && faderProgress > 0)
				{
					faderProgress -= (Time.deltaTime * fadeColorSpeed);
				}
				else if(!fadeForward && faderProgress <= 0)
				{
					faderProgress = 0;
					fadeForward = true;
					colorTwo = ShapeGenerator.GetRandomColor();
				}
			}
		}
		if(currentState == State.FadeIn)
		{
			// Alpha trails progress by one step; at speed 10 and 60 fps each step adds about 0.17,
			// so Active comes after about six frames.
			color.a = Mathf.Lerp(0,1,fadeProgress);
			fadeProgress += (Time.deltaTime * fadeInSpeed);
			if(fadeProgress >= 1)
			{
				color.a = 1;
				currentState = State.Active;
			}
		}
		else if(currentState == State.FadeOut)
		{
			color.a = Mathf.Lerp(0,1,fadeProgress);
			fadeProgress -= (Time.deltaTime * fadeOutSpeed);
			if(fadeProgress <= 0)
			{
				color.a = 0;
				currentState = State.Inactive;
			}
		}
		
		spriteRenderer.color = color;
		if (enableSpin)
		{
			transform.Rotate(0, 0, spin * Time.deltaTime);
		}
		
		//Input
		if(allowInput)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(currentState == State.Active || currentState == State.FadeIn)
				{
					Vector2 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// Matches only if this collider is the one OverlapPoint returns at the click.
					if(GetComponent<Collider2D>() == Physics2D.OverlapPoint(wp))
					{
						// Switching to FadeOut here stops further clicks from counting this shape
						// again.
						currentState = State.FadeOut;
						SendMessageUpwards("ShapeClicked",gameObject.name);
					}
				}
			}			
		}		
	}

	public void AllowInput(bool value)
	{
		allowInput = value;
	}
	
	public void FadeIn(float speed)
	{
		fadeInSpeed = speed;
		currentState = State.FadeIn;
	}
	
	public void FadeOut(float speed)
	{
		fadeOutSpeed = speed;
		currentState = State.FadeOut;
	}
	
	public void SetColor(Color color)
	{
		this.color = color;
	}
	
	public void EnableShiftingColor(bool value)
	{
		enableShiftingColor = value;
	}
	
	public void EnableShiftingColor(bool value, float speed)
	{
		enableShiftingColor = value;
		fadeColorSpeed = speed;
	}
	
	public void SetFadeInSpeed(float speed)
	{
		fadeInSpeed = speed;
	}
	
	public void SetFadeOutSpeed(float speed)
	{
		fadeOutSpeed = speed;
	}
	
	public void SetSpinSpeed(float speed)
	{
		spin = speed;
	}
	
	public void SetInactive()
	{
		currentState = State.Inactive;
		color.a = 0;
		// Uses GetComponent rather than the field set in Start, so it works before Start runs.
		GetComponent<SpriteRenderer>().color = color;
	}
	
	public bool IsInactive()
	{
		return currentState == State.Inactive;
	}
}
