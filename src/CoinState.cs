/*
 * Refills the energy tank one unit per elapsed span, counted from a timestamp kept in PlayerPrefs,
 * so time that passed while the app was closed still counts. Initialize loads or creates that
 * timestamp. Update turns whole elapsed spans into tank units and moves the timestamp forward.
 * GetTimeRemaining formats the countdown to the next unit. Static fields are shared with callers
 * through IsEnable and IsCoinUpdated.
 */
using UnityEngine;
using System;
using System.Globalization;

public class CoinState : EL_Singleton<CoinState>
{
	const string COIN_UP_DATE = "CoinUpDate";
	static DateTime lastUpdatedDate;
	static bool isCoinUpdated;
	/// <summary>
	/// Span per unit in milliseconds: 180000 ms is 180 seconds, shown as 03:00 when a span starts.
	/// </summary>
	static double coinUpSpanms = 180000;
	static bool isUpdateEnable = true;
	
	public static string GetCoinUpDate()
	{
		return PlayerPrefs.GetString(COIN_UP_DATE);
	}
	
	public static void SetCoinUpDate(string date)
	{
		PlayerPrefs.SetString(COIN_UP_DATE, date);
	}
	
	protected override void Initialize ()
	{	
		
		string  coinUpDate = GetCoinUpDate();
		if(coinUpDate != null && coinUpDate != string.Empty){ 
			lastUpdatedDate = DateTime.Parse(coinUpDate, CultureInfo.InvariantCulture);
		}else{
			lastUpdatedDate = DateTime.Now;
			SetCoinUpDate(lastUpdatedDate.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.Save ();
		}
	}
	
	void Start ()
	{}
	
	void Update ()
	{
		// While the tank is full the timestamp is left where it was, so RebaseRecordTime is the
		// way to restart the count from now.
		int currentTankState = EnergyTankStates.GetInstance().loadCurrentEnergyTankStates();
		
		if(currentTankState >= EnergyTankStates.GetInstance().loadEnergyTankMax())
		{
			isUpdateEnable = false;
			return;
			
		}
		else
		{
			isUpdateEnable = true;
		}
		
		DateTime now = DateTime.Now;
		TimeSpan ts = now - lastUpdatedDate;
		// Only whole spans count: 400000 ms elapsed gives diff 2, which adds two units, capped at
		// the tank maximum.
		int diff = (int)(ts.TotalMilliseconds / coinUpSpanms);
		
		if(diff > 0)
		{
			int   nextCoinState = currentTankState + diff;
			if(currentTankState < EnergyTankStates.GetInstance().loadEnergyTankMax())
			{
				if(nextCoinState > EnergyTankStates.GetInstance().loadEnergyTankMax()){
					EnergyTankStates.GetInstance().saveCurrentEnergyTankState(EnergyTankStates.GetInstance().loadEnergyTankMax());
					
				}else{
					EnergyTankStates.GetInstance().saveCurrentEnergyTankState(nextCoinState);
				}
				
				// The part of a span not yet granted carries over to the next unit.
				lastUpdatedDate = lastUpdatedDate.AddMilliseconds(diff * coinUpSpanms);
				SetCoinUpDate(lastUpdatedDate.ToString(CultureInfo.InvariantCulture));
				
				PlayerPrefs.Save ();
				SetCoinUpdated(true);
			}
		}
	}
	
	public static string GetTimeRemaining()
	{
		if(!isUpdateEnable)
		{
			return "--:--";
		}
		
		TimeSpan ts = DateTime.Now - lastUpdatedDate;
		// With 50000 ms elapsed, (180000 - 50000) / 1000 = 130 seconds, formatted as 02:10.
		int restSecond = (int)((coinUpSpanms - ts.TotalMilliseconds) / 1000);
		
		if(restSecond < 0)
		{
			return "--:--";	
		}
		
		int minute = restSecond / 60;
		int second = restSecond % 60;
		
		return String.Format ("{0:D2}", minute) + ":" + String.Format ("{0:D2}", second);
	}
	
	public static bool IsCoinUpdated()
	{
		return isCoinUpdated;
	}
	public static void SetCoinUpdated(bool flag)
	{
		isCoinUpdated = flag;
	}
	
	public static bool IsEnable()
	{
		return isUpdateEnable;
	}
	
	public static void RebaseRecordTime()
	{
		DateTime now = DateTime.Now;
		SetCoinUpDate(now.ToString(CultureInfo.InvariantCulture));
		lastUpdatedDate = now;
		
		PlayerPrefs.Save();
		SetCoinUpdated(true);
	}
}
