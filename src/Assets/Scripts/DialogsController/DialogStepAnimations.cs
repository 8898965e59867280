namespace MelsaVo
{
    /// <summary>A value other than None names the Animator state of the step; its 10th character is the speaking character's id.</summary>
    public enum DialogStepAnimations
    {
        None,
        Character1Show,
        Character1Hide,
        Character2Show,
        Character2Hide
    }
}
