/*
 * Shows the shuttle energy gauge: a bar whose x position scales with current energy over maximum,
 * plus value, tank-count and remaining-time labels. Start reads the current and maximum energy
 * from EnergyTankStates, and Update polls the stored current value about once a second and
 * redraws. The other public methods change the maximum or current value and redraw through
 * UpdateGauge.
 */
using UnityEngine;

public class ShuttleEnergyGauge : MonoBehaviour
{
    public GameObject gaugeObj;
    public exSpriteFont titleLabel;
    public exSpriteFont timeLabel;
    public exSpriteFont valueLabel;
    public exSpriteFont tankCountLabel;

    public int minValue;
    public int maxValue;
    public int currVal;
    private float cumulative;

    /// <summary>
    /// Only the x values of minPos and maxPos are used, giving a bar range from -304 (empty) to 0
    /// (full); currPos supplies the y and z.
    /// </summary>
    Vector3 minPos = new Vector3(-304.0f, 1.6f, -20.0f);
    Vector3 maxPos = new Vector3(00.0f, 1.0f, -20.0f);
    Vector3 currPos = new Vector3(00.0f, 1.00f, -20.0f);

    // Use this for initialization
    void Start()
    {
        titleLabel.text = GameString.GetString("SHUTTLE_ENERGY");
        minValue = 0;
        maxValue = EnergyTankStates.GetInstance().loadEnergyTankMax();
        currVal = EnergyTankStates.GetInstance().loadCurrentEnergyTankStates();
        if (currVal >= maxValue)
        {
            currVal = maxValue;
        }
        tankCountLabel.text = "x"+UsableItemStates.GetInstance().loadEnergyCan();
        UpdateGauge();
    }

    void Update()
    {
        cumulative += Time.deltaTime;
        if (cumulative > 1.0f)
        {
            // Clamped to maxValue so stored energy above the maximum shows as full.
            currVal = Mathf.Min(EnergyTankStates.GetInstance().loadCurrentEnergyTankStates(), maxValue);
            UpdateGauge();
            cumulative = 0.0f;
        }
        timeLabel.text = CoinState.GetTimeRemaining();
    }

    public void SetMax(int val)
    {
        maxValue = val;
        UpdateGauge();
    }

    public void SetCurrentValue(int val)
    {
        currVal = (val >= maxValue)?maxValue:val;
        UpdateGauge();
    }

    public void UpdateGauge()
    {
        // The ratio is capped at 1 so the bar never moves past full. For example, currVal 3 and
        // maxValue 10 give 0.3, so x = -304 + 304 * 0.3 = -212.8.
        float percent = (float)currVal/(maxValue - minValue);
        if (percent >= 1.0f)
        {
            percent = 1.0f;
        }
        float xPos = minPos.x + Mathf.Abs(maxPos.x - minPos.x) * percent;
        this.currPos.x = xPos;
        this.gaugeObj.transform.localPosition = this.currPos;
        // The label shows the stored maximum from EnergyTankStates, not the maxValue field, so
        // after SetMax the two can differ.
        valueLabel.text = currVal.ToString()+"/"+EnergyTankStates.GetInstance().loadEnergyTankMax();
        tankCountLabel.text = "x"+UsableItemStates.GetInstance().loadEnergyCan();
    }

    /// <summary>
    /// Fills the tank: the stored current energy is set to the maximum and saved, then the gauge is
    /// redrawn.
    /// </summary>
    public void UpdateToMax()
    {
        this.maxValue = EnergyTankStates.GetInstance().loadEnergyTankMax();
        this.currVal = EnergyTankStates.GetInstance().loadEnergyTankMax();
        EnergyTankStates.GetInstance().saveCurrentEnergyTankState(this.currVal);
        UpdateGauge();
    }

    public void UpdateCurrentGauge()
    {
        this.maxValue = EnergyTankStates.GetInstance().loadEnergyTankMax();
        UpdateGauge();
    }


}
