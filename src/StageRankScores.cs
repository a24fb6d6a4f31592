/*
 * Saves one score per stage under StageScore_ plus the stage id, cached in rankingHashTable. It
 * maps a score to a rank using that stage's B, A and S thresholds. Scores load with -1 as the
 * default, and any negative score ranks as RANK_NONE.
 */
using UnityEngine;
using System.Collections;

public class StageRankScores : EL_Singleton<StageRankScores>
{
	public const string STAGESCORE_PREFIX = "StageScore_";
	
	public const int RANK_NONE 	= -1;
	public const int RANK_C  		= 0;
	public const int RANK_B  		= 1;
	public const int RANK_A  		= 2;
	public const int RANK_S  		= 3;
	
	private Hashtable rankingHashTable = new Hashtable();
	
    protected override void Initialize() 
	{
        
    }

	public int detectRank (string stageId)
	{
		int score = loadStageRankScore(stageId);
		
		return detectRank(stageId, score);
	}
	
	public int detectRank (string stageId, int score)
	{
		StageData stgData = EL_Singleton<StageDataList>.GetInstance().getData (stageId);
		
		// Ranges are half-open. With B 100, A 200 and S 300, a score of 150 gives B, 200 gives A,
		// 300 or more gives S, 0 to 99 gives C, and a negative score gives none.
		if (score>=0 && score<stgData.rankBScore)
		{	return RANK_C;	}
		
		else if (score>=stgData.rankBScore && score<stgData.rankAScore)
		{ 	return RANK_B;	}
		
		else if (score>=stgData.rankAScore && score<stgData.rankSScore)
		{ 	return RANK_A;	}
		
		else if (score>=stgData.rankSScore)
		{ 	return RANK_S;	}
		
		else
		{	return RANK_NONE;	}
		
	}

	/** 
	 * Load Saved Ranking Score of Specified Stage
	 */		
	public int loadStageRankScore (string stageId)
	{
		string key = STAGESCORE_PREFIX + stageId;
		
		if (rankingHashTable[key]==null)
		{
			// The -1 default falls into the RANK_NONE branch of detectRank.
			int score = EL_Singleton<GameSaveController>.GetInstance().loadInt(key, -1);
			rankingHashTable.Add(key, score);
			return score;
		}
		
		return (int)rankingHashTable[key];
	}
	
	/** 
	 * Save Ranking Score of Specified Stage
	 */	
	public void saveStageRankScore (string stageId, int score)
	{
		string key = STAGESCORE_PREFIX + stageId;
		EL_Singleton<GameSaveController>.GetInstance().saveInt(key, score);
		
		// Keeps the cache in step with the value just saved, so later loads return it without
		// reading the store.
		if (rankingHashTable[key]==null)
		{	rankingHashTable.Add(key, score);		}
		else
		{	rankingHashTable[key] = score;			}
	}	
}
