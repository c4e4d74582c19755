/*
 * Loads a scene by name, from the levelName field or an argument.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
	public string levelName;
		
	public void GoToScene()
	{
		Application.LoadLevel(levelName);
	}
		
	public void GoToScene(string levelName)
	{
		Application.LoadLevel(levelName);
	}
}
