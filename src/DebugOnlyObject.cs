using UnityEngine;

/// <summary>
/// Hides this object at start in non-debug builds, so it only shows in development builds.
/// </summary>
public class DebugOnlyObject : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		if(!Debug.isDebugBuild)
		{
			gameObject.SetActive(false);
		}
	}
}
