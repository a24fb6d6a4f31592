/*
 * Reveals rows of text into matching exSpriteFont slots, one character per WORDPUT_INTERVAL
 * seconds, finishing each row before starting the next. After the last row, an iTween call waits
 * finishTime seconds and then sends finishMethodName to finishMethodObject. enableMessage starts
 * the reveal by unpausing, and disableMessage deactivates the object and pauses it.
 */
using UnityEngine;

public class MessagingSystem : MonoBehaviour
{
	public float WORDPUT_INTERVAL =1.0f;

	public exSpriteFont[] messages;

	public string[] messageDataList;
	
	private int rowNum = 5;
	public GameObject finishMethodObject;
	public string finishMethodName;
	
	private float cumulative;
	private int crntColPos;
	private int crntRowPos;
	
	public bool pause = true;
	
	private bool isFinishedDisplay;
	
	public Camera displayCamera;

	private float finishTime;
	
	void Start()
	{
		// The row count comes from messageDataList, so messages needs at least that many entries.
		rowNum=messageDataList.Length;
		foreach(exSpriteFont sprite in messages)
		{
			sprite.renderCamera = displayCamera;
		}
	}
	
    void Update () 
	{
		if(pause) 
		{
			return;
		}
		cumulative += Time.deltaTime;
		if(!isFinishedDisplay && cumulative > WORDPUT_INTERVAL)
		{
			exSpriteFont font = messages[crntRowPos];
			// An empty row gets no text and is skipped on that tick, since column 1 is already
			// past length 0. With "Hi", the ticks show "H", then "Hi", then move to the next row.
			if(messageDataList[crntRowPos]!=string.Empty)
			{
				font.text = messageDataList[crntRowPos].Substring(0, crntColPos+1);	
			}
				
			crntColPos++;
			if(crntColPos>=messageDataList[crntRowPos].Length)
			{
				crntRowPos++;
				crntColPos =0;
				if(crntRowPos>=rowNum)
				{
					isFinishedDisplay=true;
					finishedDisplayText();
				}
			}
			cumulative =0.0f;
		}
    }
	
	
	public void finishedDisplayText()
	{
		if(finishMethodObject!=null)
		{
			// The tween is used for its oncomplete callback, which calls loadFinishMethod once the
			// tween finishes.
			iTween.MoveTo(this.gameObject, iTween.Hash("time", finishTime, "oncompletetarget", this.gameObject, "oncomplete", "loadFinishMethod")); 
		}
	}

	void loadFinishMethod()
	{
		finishMethodObject.SendMessage(finishMethodName);
	}

	/// <summary>
	/// Only the shown text is cleared; the row and column counters and the finished flag keep their
	/// values.
	/// </summary>
	public void resetMessages()
	{
		foreach(exSpriteFont sprite in messages)
		{
			sprite.text = string.Empty;
		}
	}
	
	public void enableMessage(float finishTime)
	{
		this.finishTime = finishTime;
		this.gameObject.SetActiveRecursively(true);
		pause = false;
	}
	
	public void disableMessage()
	{
		this.gameObject.SetActiveRecursively(false);
		pause = true;
	}

}
