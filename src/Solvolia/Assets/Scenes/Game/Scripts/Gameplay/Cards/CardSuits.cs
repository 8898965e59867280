/*
 * The four suits in the order Clubs, Diamonds, Hearts, Spades, valued 0 to 3.
 */
namespace MelsaVo
{
    public enum CardSuits
    {
        Clubs,
        Diamonds,
        Hearts,
        Spades
    }
}
