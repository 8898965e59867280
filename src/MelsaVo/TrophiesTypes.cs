/*
 * Eleven trophy kinds numbered 1 to 11, so no member is 0. The Trophies scene casts its loop index
 * from 1 to 11 straight to these.
 */
namespace MelsaVo
{
    public enum TrophiesTypes
    {
        TrophiesType1 = 1,
        TrophiesType2,
        TrophiesType3,
        TrophiesType4,
        TrophiesType5,
        TrophiesType6,
        TrophiesType7,
        TrophiesType8,
        TrophiesType9,
        TrophiesType10,
        TrophiesType11
    }
}
