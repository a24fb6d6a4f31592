/*
 * Computes the stage-clear score from GameData. It adds stamina left as a percent (floored at 0),
 * a flat 100 if any capsule was received, the points of received ids containing "Room", and the
 * stage's clear bonus. The subtotal is ranked by StageRankScores, and ranks B, A and S multiply it
 * by 1.2, 1.5 and 2.0, rounding up. Each call recomputes everything from current GameData.
 */
using UnityEngine;
using System;


public class StageClearLogic
{
	public static int getStaminaScore()
	{
		// The cast to int truncates: 59 of 60 stamina gives 0.983, so the score is 98.
		float ratio = (float)GameData.currentCharacterData.stamina / GameData.currentCharacterData.staminaOriginal;
		int score = (int)(ratio * 100.0f);
		if ( score < 0 )
			return 0;
		
		return score;
	}

	public static int getCapsulCollectedScore()
	{
		if (GameData.recievedCapsulIdList.Count > 0)
		{
			return 100;
		}
		
		return 0;
	}

	public static int getInteriorScore()
	{
		int score = 0;
		for ( int i = 0; i < GameData.recievedCapsulIdList.Count; i++ )
		{
			string capsuleId = (string)GameData.recievedCapsulIdList[i];
			if ( capsuleId.Contains("Room") )
			{
				FurnitureData furnitureDataTmp = FurnitureDataList.GetInstance().getData( capsuleId );
				score += furnitureDataTmp.point;
			}
		}
		
		return score;
	}

	public static int getStageClearBonus()
	{
		return GameData.currentStageData.clearBonus;
	}

	public static int getSubTotalScore()
	{
		int totalScore = 0;
		totalScore += getStaminaScore();
		totalScore += getCapsulCollectedScore();
		totalScore += getInteriorScore();
		totalScore += getStageClearBonus();

		return totalScore;
	}

	public static int getRanking()
	{
		int totalScore = getSubTotalScore();
		return StageRankScores.GetInstance().detectRank( GameData.currentStageData.id, totalScore );
	}

	public static int getTotalScoreWithRank()
	{
		int totalScore = getSubTotalScore();
		int rank = getRanking();
		
		switch ( rank )
		{
		// Example: a subtotal of 101 at rank B gives 121.2, rounded up to 122.
		case StageRankScores.RANK_B:	return (int)Mathf.Ceil( totalScore * 1.2f );
		case StageRankScores.RANK_A:	return (int)Mathf.Ceil( totalScore * 1.5f );
		case StageRankScores.RANK_S:	return (int)Mathf.Ceil( totalScore * 2.0f );
		default:	return totalScore;
		}
	}
}
