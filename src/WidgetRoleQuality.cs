/*
 * Shows four stat bonuses as labels and extended progress bars on a 0 to 100 scale; the Coin
 * fields carry the BloodUp values that ViewRole passes in. Each bar's value is the current bonus
 * and its extension is the gain to the next level, so 20 now and 25 next give value 0.2 and
 * extendValue 0.05.
 */
using UnityEngine;

public class WidgetRoleQuality : MonoBehaviour
{
    public UILabel CoinAddValue;
    public UILabel CoinNextAddValue;
    public UIProgressBarExtend CoinAddProgress;
    public UILabel RifleAddValue;
    public UILabel RifleNextAddValue;
    public UIProgressBarExtend RifleAddProgress;
    public UILabel CannonAddValue;
    public UILabel CannonNextAddValue;
    public UIProgressBarExtend CannonAddProgress;
    public UILabel LaserAddValue;
    public UILabel LaserNextAddValue;
    public UIProgressBarExtend LaserAddProgress;

    /// <summary>
    /// Percent scale, so a bonus of 100 fills a bar.
    /// </summary>
    private float totalProgress = 100.0f;
    
    public void refreshQualityInfo(int coinValue, int coinNextValue, int rifleValue, int rifleNextValue, int cannonValue, int cannonNextValue, int laserValue, int laserNextValue, bool isMax)
    {
        CoinAddValue.text = "生命加成+" + coinValue + "%";
        CoinNextAddValue.text = "下一级+" + coinNextValue + "%";
        CoinAddProgress.value = coinValue * 1.0f / totalProgress;
        CoinAddProgress.extendValue = (coinNextValue - coinValue) * 1.0f / totalProgress;
        
        RifleAddValue.text = "枪系加成+" + rifleValue + "%";
        RifleNextAddValue.text = "下一级+" + rifleNextValue + "%";
        RifleAddProgress.value = rifleValue * 1.0f / totalProgress;
        RifleAddProgress.extendValue = (rifleNextValue - rifleValue) * 1.0f / totalProgress;
        
        CannonAddValue.text = "炮系加成+" + cannonValue + "%";
        CannonNextAddValue.text = "下一级+" + cannonNextValue + "%";
        CannonAddProgress.value = cannonValue * 1.0f / totalProgress;
        CannonAddProgress.extendValue = (cannonNextValue - cannonValue) * 1.0f / totalProgress;
        
        LaserAddValue.text = "光系加成+" + laserValue + "%";
        LaserNextAddValue.text = "下一级+" + laserNextValue + "%";
        LaserAddProgress.value = laserValue * 1.0f / totalProgress;
        LaserAddProgress.extendValue = (laserNextValue - laserValue) * 1.0f / totalProgress;

        // At max, ViewRole passes equal current and next values, so the extensions are zero and
        // the next-level labels are hidden.
        CoinNextAddValue.gameObject.SetActive(!isMax);
        RifleNextAddValue.gameObject.SetActive(!isMax);
        CannonNextAddValue.gameObject.SetActive(!isMax);
        LaserNextAddValue.gameObject.SetActive(!isMax);
    }
}
