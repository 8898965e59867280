/*
 * Controls a world's unlock indicator on the map. Start fills an image according to progress
 * through that world's 40 levels, and once the player is past the world's last level it enables
 * the button. On the first unlock, while the dialog has not been shown yet, it plays an animation.
 * Update waits for that animation to finish, and the dialog opens half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using MelsaVo;

public class OpenWorld : MonoBehaviour
{
    [SerializeField]
    private int world;
    [SerializeField]
    private int dialog;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Image imageClose;
    [SerializeField]
    private Animator anim;
    private Button button;

    private int maximumOpenLevel = 20;
    private bool Open;
    void Start()
    {
        Open = false;
        button = GetComponent<Button>();
        button.enabled = false;
        image.fillAmount = 0;
        maximumOpenLevel = ProfilesController.Instance.CurrentProfile.GetMaximumOpenLevel();
        Debug.Log("levelsCompletedInPreviousWorld " + maximumOpenLevel);
        if (maximumOpenLevel <= 40 * world)
        {
            // For world 2 with a maximum open level of 50, the fill is 0.023 * (50 - 40) = 0.23.
            image.fillAmount = 0.023f * (maximumOpenLevel - (40 * (world-1)));
            if(maximumOpenLevel == 1 + 40 * (world - 1))
            {
                image.fillAmount = 0;
            }
        }
        else
        {
            button.enabled = true;
            image.fillAmount = 1;
            if (!ProfilesController.Instance.CurrentProfile.GetDialogsShowedStateWithId(dialog).Achieved)
            {
                Open = true;
                Invoke("AnimationStart", 0);
                
            }
           
        }
    }


    void Update()
    {
        // The Open flag makes these completion steps run once, and only on the first-unlock path.
        if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && Open )
        {
            Open = false;
            Debug.Log("Animation finished");
            anim.enabled = false;
            image.transform.localScale = Vector3.one;
            image.fillAmount = 1;
            imageClose.transform.localScale = Vector3.one;
            Invoke("DialogStart",0.5f );
        }
    }

    private void AnimationStart()
    {
        anim.enabled = true;
    }

    private void DialogStart()
    {
        Debug.Log("Dialog Set");

        // Autoplay is set before Initialize. The 1-based dialog id becomes a 0-based page index.
        DialogsController.Instance.DialogPages[dialog-1].Autoplay = true;
        DialogsController.Instance.Initialize(dialog-1);
    }
}
