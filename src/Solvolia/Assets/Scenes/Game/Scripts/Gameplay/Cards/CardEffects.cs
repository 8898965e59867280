/*
 * Fourteen card effects numbered 0 to 13. Blank is 0, the value an unset field holds.
 */
namespace MelsaVo
{
    public enum CardEffects
    {
        Blank = 0,
        Coins,
        Dublicat,
        Block,
        Unblock,
        Burn,
        KingStamp,
        RedStamp,
        BlackStamp,
        KingChain,
        AddingCard,
        RemovingCard,
        RedBurning,
        BlackBurning
    }
}
