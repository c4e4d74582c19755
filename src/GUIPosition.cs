/*
 * Every frame, sets a uniform scale on this object equal to one screen side in pixels divided by
 * targetDimension.
 */
using UnityEngine;

public class GUIPosition : MonoBehaviour
{
	public float targetDimension = 325;
	public bool matchHeight = true;

	// Use this for initialization
	void Start () {
		
	}
	
	void Update()
	{
		// matchHeight picks the larger screen side, otherwise the smaller; e.g. 1920x1080 with 325
		// gives 1920/325 ≈ 5.9 here, or 1080/325 ≈ 3.3 in the other branch.
		if(matchHeight)
		{
			if(Screen.width > Screen.height)
			{
				transform.localScale = new Vector3(Screen.width/targetDimension, Screen.width/targetDimension, Screen.width/targetDimension);
			}
			else
			{
				transform.localScale = new Vector3(Screen.height/targetDimension, Screen.height/targetDimension, Screen.height/targetDimension);
			}
		}
		else
		{
			if(Screen.width < Screen.height)
			{
				transform.localScale = new Vector3(Screen.width/targetDimension, Screen.width/targetDimension, Screen.width/targetDimension);
			}
			else
			{
				transform.localScale = new Vector3(Screen.height/targetDimension, Screen.height/targetDimension, Screen.height/targetDimension);
			}
		}
	}
}
