/*
 * Records one round of play: the shapes that should be clicked, each click with its time, and the
 * round and play numbers. ClickedShape is called once per click, and IsWin, GetMissedShapes and
 * the click-time statistics read the recorded lists afterwards.
 */
using System;

using System.Collections;
using UnityEngine;

[Serializable]
public class PlayInfo
{
	ArrayList correctShapes;
	ArrayList clickedShapes;
	ArrayList clickTimes;
	int roundNumber;
	int playNumber;
	float clickTime;
	
	public PlayInfo(ArrayList correctShapes, int round, int playNumber)
	{
		
		// The caller's list is kept by reference, not copied, so later changes to it show here.
		this.correctShapes = correctShapes;
		this.clickedShapes = new ArrayList();
		this.clickTimes = new ArrayList();
		this.roundNumber = round;
		this.playNumber = playNumber;
		if(Debug.isDebugBuild)
		{
			Debug.Log("Staring round: "+round+" uID: "+playNumber);
			Debug.Log("Correct shapes:");
			foreach(string shape in correctShapes)
			{
				Debug.Log(shape);
			}
		}
	}
	
	public void ClickedShape(string clickedShape, float clickTime)
	{
		// Every click is stored, duplicates and wrong shapes included; clickedShapes and
		// clickTimes stay index-aligned.
		clickedShapes.Add(clickedShape);
		clickTimes.Add(clickTime);
		if(correctShapes.Contains(clickedShape))
		{
			Debug.Log("Clicked correct shape: "+clickedShape);
			
		}
		else
		{
			Debug.Log("Clicked wrong shape: "+clickedShape);
		}
	}
	
	public void DebugReport()
	{
		Debug.Log("Round: "+roundNumber+" uID: "+playNumber);
		Debug.Log("Correct shapes:");
		foreach(string shape in correctShapes)
		{
			if(clickedShapes.Contains(shape))
			{
				Debug.Log(shape +"[X]");
			}
			else
			{
				Debug.Log(shape+"[ ]");
			}
		}
	}
	
	/// <summary>
	/// Won when every correct shape was clicked and no other shape was.
	/// </summary>
	public bool IsWin()
	{
		// E.g. with correct {A,B}: clicks A,A,B win; clicks A,C lose here on C; a click on A alone
		// loses because B is missed.
		foreach(string shape in clickedShapes)
		{
			if(!correctShapes.Contains(shape))
			{
				return false;
			}
		}
		return GetMissedShapes().Count == 0;
	}
	
	/// <summary>
	/// Returns the live list, so callers can change the recorded state.
	/// </summary>
	public ArrayList GetClickedShapes()
	{
		return clickedShapes;
	}
	
	public ArrayList GetCorrectShapes()
	{
		return correctShapes;
	}
	
	public ArrayList GetMissedShapes()
	{
		ArrayList returnArray = new ArrayList();
		foreach(string shape in correctShapes)
		{
			if(!clickedShapes.Contains(shape))
			{
				returnArray.Add(shape);
			}
		}
		return returnArray;
	}
	
	public int GetRoundNumber()
	{
		return roundNumber;
	}
	
	public float GetAvgClickTime()
	{
		float total = 0;
		foreach(float time in clickTimes)
		{
			total += time;
		}
		// A play with no clicks averages 0.
		return clickTimes.Count == 0 ? 0 : total / clickTimes.Count;
	}
	
	public float GetMaxClickTime()
	{
		// With no clicks this returns 0.
		float returnValue = 0;
		foreach(float time in this.clickTimes)
		{
			if(time > returnValue)
			{
				returnValue = time;
			}
		}
		return returnValue;
	}
	
	public float GetMinClickTime()
	{
		// With no clicks this sentinel is returned unchanged.
		float returnValue = 99999999999999;
		foreach(float time in this.clickTimes)
		{
			if(time < returnValue)
			{
				returnValue = time;
			}
		}
		return returnValue;
	}
}
