/*
 * Lists four expressions from Normal to Angry. Normal is value 0, the default of an unset field.
 */
namespace MelsaVo
{
    public enum EmojiType
    {
        Normal,
        Happy,
        Sad,
        Angry
    }
}
