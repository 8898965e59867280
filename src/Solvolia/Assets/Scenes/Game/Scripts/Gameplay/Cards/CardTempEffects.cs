/*
 * Five temporary card effects numbered 0 to 4, with Blank as 0.
 */
namespace MelsaVo
{
    public enum CardTempEffects
    {
        Blank = 0,
        Disclose,
        Coins,
        AddingCard,
        Enigma
    }
}
