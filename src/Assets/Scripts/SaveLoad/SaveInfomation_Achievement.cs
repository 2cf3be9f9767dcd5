/*
 * Keeps the achievement counters inside SaveData and tests a static achievement row against them.
 * The setters for highCombo, highPlayTime and haveGold accept only larger values, so they act as
 * records, while the other setters overwrite freely. None of these setters call write().
 * isAchievementSuccess picks one counter by the row's idx and compares it with value1.
 */
using UnityEngine;

public partial class SaveInfomation : GameData
{
    public ulong highCombo
    {
        get { return vSaveData.achievement.highCombo; }
        set 
        {
            // Only raises the record: setting 40 when 55 is stored keeps 55.
            if (vSaveData.achievement.highCombo < value)
                vSaveData.achievement.highCombo = value; 
        }
    }
    public double highPlayTime
    {
        get { return vSaveData.achievement.highPlayTime; }
        set 
        {
            if (vSaveData.achievement.highPlayTime < value)
                vSaveData.achievement.highPlayTime = value; 
        }
    }
    public double cumulativePlayTime
    {
        get { return vSaveData.achievement.cumulativePlayTime; }
        // Plain overwrite, unlike the record setters; to accumulate, a caller must read the value,
        // add to it and assign the result.
        set { vSaveData.achievement.cumulativePlayTime = value; }
    }
    public ulong countStrengthen
    {
        get { return vSaveData.achievement.countStrengthen; }
        set { vSaveData.achievement.countStrengthen = value; }
    }
    public ulong countPaymentInApp
    {
        get { return vSaveData.achievement.countPaymentInApp; }
        set { vSaveData.achievement.countPaymentInApp = value; }
    }
    public ulong haveGold
    {
        get { return vSaveData.achievement.haveGold; }
        set 
        {
            // The gold setter assigns every new balance here, so this ends up as the largest
            // balance seen rather than the current one.
            if (vSaveData.achievement.haveGold < value)
                vSaveData.achievement.haveGold = value; 
        }
    }
    public ulong useGold
    {
        get { return vSaveData.achievement.useGold; }
        set { vSaveData.achievement.useGold = value; }
    }
    public ulong countPaymentCharacter
    {
        get { return vSaveData.achievement.countPaymentCharacter; }
        set { vSaveData.achievement.countPaymentCharacter = value; }
    }

    public bool isAchievementSuccess(staticData.achievements _achievements)
    {
        // Returns false for null, for an idx outside HIGH_COMBO..PAYMENTSHOP, and for an idx in
        // range that has no case.
        if (null == _achievements)
            return false;
        ulong vIdx = _achievements.idx;
        if(vIdx>=(ulong)staticDefine.achievement.HIGH_COMBO
            && vIdx<=(ulong)staticDefine.achievement.PAYMENTSHOP)
        {
            switch((staticDefine.achievement)vIdx)
            {
                // The three combo entries compare highCombo and the two power entries compare
                // highPlayTime, with value1 as the threshold in each case. For example, value1 100
                // with highCombo 120 returns true.
                case staticDefine.achievement.HIGH_COMBO:             return highCombo >= _achievements.value1;
                case staticDefine.achievement.HIGH_HITCOUNT:          return highCombo >= _achievements.value1;
                case staticDefine.achievement.HIGH_CONTINUOUSCOUNT:   return highCombo >= _achievements.value1;
                case staticDefine.achievement.HIGH_ATTACKPOWER:       return highPlayTime >= _achievements.value1; 
                case staticDefine.achievement.HIGH_COMBOPOWER:        return highPlayTime >= _achievements.value1;
                case staticDefine.achievement.BUGROUP:                return countStrengthen >= _achievements.value1;
                case staticDefine.achievement.BUGROUP2:               return haveGold >= _achievements.value1;
                case staticDefine.achievement.BUGROUP3:               return countPaymentInApp >= _achievements.value1;
                case staticDefine.achievement.BUGROUP4:               return useGold >= _achievements.value1;
                // Compares the number of owned units, not a stored counter.
                case staticDefine.achievement.BUGROUP5:               return units.Count >= _achievements.value1;
                case staticDefine.achievement.PAYMENTSHOP:            return countPaymentCharacter >= _achievements.value1; 
            }
        }
        return false;
    }
}
