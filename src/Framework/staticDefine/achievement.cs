/*
 * Numbers the achievement kinds as ulong values from 1 upward, from HIGH_COMBO as 1 to PAYMENTSHOP
 * as 11.
 */
namespace staticDefine
{
    // the achievements table's idx values
    public enum achievement : ulong
    {
        HIGH_COMBO = 1,
        HIGH_HITCOUNT,
        HIGH_CONTINUOUSCOUNT,
        HIGH_ATTACKPOWER,
        HIGH_COMBOPOWER,
        BUGROUP,
        BUGROUP2,
        BUGROUP3,
        BUGROUP4,
        BUGROUP5,
        PAYMENTSHOP,
    }
}
