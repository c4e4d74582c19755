/*
 * Reads two newline-separated text resources when the component starts, then writes version
 * strings from them to the log and to any assigned UI Text fields; debug builds show commit
 * details, other builds only the fourth line of the build resource.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class VersionInfo : MonoBehaviour
{
	public bool showBuildInfo;

	public Text devText;

	public Text bundleVersionText;

	void Start()
	{
		var commitTextAsset = Resources.Load ("commitInfo") as TextAsset;
		var commitText = commitTextAsset.text;
		var commitInfo = commitText.Split ('\n');

		var buildTextAsset = Resources.Load ("buildInfo") as TextAsset;
		var buildText = buildTextAsset.text;
		var buildInfo = buildText.Split ('\n');

		if (Debug.isDebugBuild)
		{
			Debug.Log (commitInfo[0] + " Build: " + commitInfo[2] + "-" + commitInfo[3].Substring(0,7) + " " + commitInfo[4]);
			Debug.Log("Bundle: " + buildInfo[2] +" "+ buildInfo[3] + " " + buildInfo[4]);
		}

		if (devText)
		{
			if (Debug.isDebugBuild)
			{
				// Substring(0,7) requires the fourth commit line to have at least seven
				// characters.
				devText.text = commitInfo[0] + " Build: " + commitInfo[2] + "-" + commitInfo[3].Substring(0,7) + " " + buildInfo[4] + " v" + buildInfo[3];
			}
			else
			{
				devText.text = "v" + buildInfo[3];
			}

		}

		if (bundleVersionText)
		{
			bundleVersionText.text = "v" + buildInfo[3] ;
		}
	}
}
