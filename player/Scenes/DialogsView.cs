/*
 * Builds a DialogsController on a "Dialogs" object. It has a background holding the dialog text
 * and the Skip and Back buttons, one character with Normal and Happy emoji images, and an animator
 * with an idle state plus Character1Show and Character1Hide. It then adds one DialogPage for each
 * tuple passed in; a call with no tuples leaves the controller without pages.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The dialogs of a scene: DialogsController with its pages, each page's steps shown with their text keys.</summary>
    public static class DialogsView
    {
        /// <summary>Pages: (id, level, the level's state that opens it, step text keys); a page with level 0 plays only when asked for.</summary>
        public static DialogsController Build(GameObject canvas, params (int id, int level, LevelStates state, string[] steps)[] pages)
        {
            GameObject go = Ui("Dialogs", canvas);
            DialogsController dialogs = go.Add<DialogsController>();
            Image background = Image("Dialog Background", go, false);
            TMP_Text text = Text("Dialog Text", background.gameObject);
            GameObject skip = Button("Skip Dialog", background.gameObject, new UnityAction(dialogs.SkipDialog)).gameObject;
            Button("Back Dialog", background.gameObject, new UnityAction(dialogs.PreviousStep));
            // A single character is set up, and its emoji images sit under "Character 1".
            CharackterEmoji character = Data<CharackterEmoji>();
            character.CharacterID = '1';
            GameObject face = Ui("Character 1", background.gameObject);
            foreach (EmojiType emoji in new[] { EmojiType.Normal, EmojiType.Happy })
            {
                EmojiElement element = Data<EmojiElement>();
                element.EmojiIndex = emoji;
                element.CharacterEmotions = Image(emoji.ToString(), face, false).gameObject;
                character.CharacterEmotions.Add(element);
            }
            dialogs.CharactersEmoji.Add(character);
            Animator animator = go.Animator(("Dialogs Idle", 0f, Events()), ("Character1Show", 0.5f, Events()), ("Character1Hide", 0.5f, Events()));
            // Set fills the controller's fields by name, linking the animator and the parts built
            // above.
            dialogs.Set("animator", animator).Set("backgroundImage", background).Set("dialogText", text).Set("skipButtonObject", skip);
            foreach (var (id, level, state, steps) in pages)
            {
                DialogPage page = Data<DialogPage>();
                // The key comes from the id, so page 3 gets "dialog_3".
                page.Key = "dialog_" + id;
                page.Id = id;
                page.LevelIdToAvailable = level;
                page.LevelToAvailableState = state;
                page.Autoplay = level > 0;
                for (int i = 0; i < steps.Length; i++)
                {
                    // Only the first step plays Character1Show with the Normal emoji; the later
                    // steps play no animation and use Happy. For three keys that gives
                    // Show/Normal, None/Happy, None/Happy. All steps share white colour and the
                    // values 1, 6, true and false.
                    page.DialogSteps.Add(new DialogStep(i == 0 ? DialogStepAnimations.Character1Show : DialogStepAnimations.None, steps[i], 1, 6, true, false, i == 0 ? EmojiType.Normal : EmojiType.Happy) { StepColor = Color.white });
                }
                dialogs.DialogPages.Add(page);
            }
            return dialogs;
        }
    }
}
