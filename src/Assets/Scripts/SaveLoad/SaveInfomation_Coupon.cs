/*
 * Grants a one-time gold reward from static coupon row 1, optionally only before that row's end
 * date. onCheckCouponReward runs the same tests without granting anything, so it predicts whether
 * onCouponReward would pay out.
 */
using UnityEngine;
using System;

public partial class SaveInfomation : GameData
{
    public bool usedCoupon
    {
        get { return vSaveData.couponReward.usedCoupon; }
        // Unlike onCouponReward, this setter stores the flag without adding gold.
        set { vSaveData.couponReward.usedCoupon = value; write(); }
    }

    public void onCouponReward(bool _isEndDate)
    {
        // Once the coupon is marked used, the reward cannot be claimed again.
        if (this.vSaveData.couponReward.usedCoupon)
            return;
        StaticDataInfomation vStaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        staticData.CouponReward _staticData = vStaticDataInfomation.couponReward.get(1);
        if(_isEndDate)
        {
            // endDate is split on '/' into year, month, day, hour, minute and second. Missing
            // trailing fields stay 0, which DateTime rejects for month or day, and more than six
            // fields throws IndexOutOfRangeException.
            string[] strDate = global::utillity.Parser.parserFromSplit(_staticData.endDate, "/");
            int[] iDate = new int[6];
            for (int i = 0; i < strDate.Length; i++ )
            {
                iDate[i] = int.Parse(strDate[i]);
            }
            
            DateTime UTCToDate = new DateTime(iDate[0], iDate[1], iDate[2], iDate[3], iDate[4], iDate[5]);
            // The date has Unspecified kind, so ToUniversalTime treats it as device local time
            // before it is compared with UtcNow.
            DateTime GMT = UTCToDate.ToUniversalTime();
            if (global::System.DateTime.UtcNow > GMT)
                return;
        }

        this.vSaveData.couponReward.usedCoupon = true;
        // Goes through the gold setter, so haveGold may rise as well.
        this.gold += (ulong)_staticData.gold;
        this.write();
    }

    public bool onCheckCouponReward(bool _isEndDate)
    {
        if (this.vSaveData.couponReward.usedCoupon)
            return false;
        StaticDataInfomation vStaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        staticData.CouponReward _staticData = vStaticDataInfomation.couponReward.get(1);
        if (_isEndDate)
        {
            string[] strDate = global::utillity.Parser.parserFromSplit(_staticData.endDate, "/");
            int[] iDate = new int[6];
            for (int i = 0; i < strDate.Length; i++)
            {
                iDate[i] = int.Parse(strDate[i]);
            }

            DateTime UTCToDate = new DateTime(iDate[0], iDate[1], iDate[2], iDate[3], iDate[4], iDate[5]);
            DateTime GMT = UTCToDate.ToUniversalTime();
            if (global::System.DateTime.UtcNow > GMT)
                return false;
        }

        return true;
    }
}
