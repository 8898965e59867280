/*
 * Lists two ways a trophy view is shown; the Trophies scene builds its views as Info.
 */
namespace MelsaVo
{
    public enum ThrophyState
    {
        Info,
        Window
    }
}
