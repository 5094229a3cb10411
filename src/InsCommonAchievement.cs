using System;
using System.Collections.Generic;

/// <summary>
/// The auto heart recharge clock, the coupons already used and the achievement counters.
/// Saved by SaveAndLoadData.
/// </summary>
public class InsCommonAchievement
{
    public static InsCommonAchievement Ins = new InsCommonAchievement();

    double HeartAutoRechargeAccureTime;
    DateTime HeartAutoRechargeStartTime = DateTime.Now;
    List<string> UsedCouponList = new List<string>();

    public int ach_useWing, ach_countPushMan, ach_dropInWater;

    public double aHeartAutoRechargeAccureTime { get { return HeartAutoRechargeAccureTime; } set { HeartAutoRechargeAccureTime = value; } }
    public DateTime aHeartAutoRechargeStartTime { get { return HeartAutoRechargeStartTime; } set { HeartAutoRechargeStartTime = value; } }
    public List<string> aUsedCouponList { get { return UsedCouponList; } set { UsedCouponList = value; } }
}
