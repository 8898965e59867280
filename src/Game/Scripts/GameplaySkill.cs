/*
 * Drives one skill button whose visibility, charges and cooldown are stored in the current profile
 * of ProfilesController, with CurrentCooldownTime as a local copy. Awake and Initialize hide the
 * object until the profile's maximum available level reaches LevelForEmerged and the skill has
 * emerged; Initialize also handles the level on which it emerges. A click goes through OnMouseDown
 * to RequestUsing, which fires RequestUsingEvent and plays an animation. Using spends a charge and
 * starts the cooldown once charges reach zero. DecreaseCooldownTime counts the cooldown down one
 * step at a time, and ResetState refills charges when it reaches zero.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
  public class GameplaySkill : MonoBehaviour
  {
    [SerializeField]
    private int id;
    /// <summary>
    /// Level the profile's maximum available level must reach before Awake and Initialize show the
    /// skill.
    /// </summary>
    [Space]
    [SerializeField]
    private int levelForEmerged;
    /// <summary>
    /// Cooldown steps restored when the last charge is spent, and the divisor of every fill-ratio
    /// calculation.
    /// </summary>
    [Space]
    [SerializeField]
    private int baseCooldownTime;
    [SerializeField]
    private int currentCooldownTime;
    /// <summary>
    /// When set, clicks skip the cooldown, charge and open-window checks, and Using fires without
    /// spending a charge.
    /// </summary>
    [Space]
    [SerializeField]
    private bool isForceClick;
    [Space]
    [SerializeField]
    private Animator animator;
    [Space]
    [SerializeField]
    private Image mainSpriteRenderer;
    [Space]
    [SerializeField]
    private TMP_Text cooldownTimeText;
    [Space]
    [SerializeField]
    private GameObject cooldownTimeHandler;
    [Space]
    [SerializeField]
    private GameObject descriptionWindowObject;
    [Space]
    [SerializeField]
    private CustomEvent requestUsingEvent;
    [Space]
    [SerializeField]
    private CustomEvent usingEvent;
    [Space]
    [SerializeField]
    private Coroutine descriptionWindowCoroutine;

    public int Id { get => id; set => id = value; }
    public int LevelForEmerged { get => levelForEmerged; set => levelForEmerged = value; }
    public int BaseCooldownTime { get => baseCooldownTime; set => baseCooldownTime = value; }
    public int CurrentCooldownTime { get => currentCooldownTime; set => currentCooldownTime = value; }
    public bool IsForceClick { get => isForceClick; set => isForceClick = value; }
    public Animator Animator { get => animator; set => animator = value; }
    public Image MainSpriteRenderer { get => mainSpriteRenderer; set => mainSpriteRenderer = value; }
    public TMP_Text CooldownTimeText { get => cooldownTimeText; set => cooldownTimeText = value; }
    public GameObject CooldownTimeHandler { get => cooldownTimeHandler; set => cooldownTimeHandler = value; }
    public GameObject DescriptionWindowObject { get => descriptionWindowObject; set => descriptionWindowObject = value; }
    public CustomEvent RequestUsingEvent { get => requestUsingEvent; set => requestUsingEvent = value; }
    public CustomEvent UsingEvent { get => usingEvent; set => usingEvent = value; }
    public Coroutine DescriptionWindowCoroutine { get => descriptionWindowCoroutine; set => descriptionWindowCoroutine = value; }

    void Awake()
    {
      // Only redraws the cooldown display from the profile; CurrentCooldownTime itself is loaded
      // later by Initialize.
      if (ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= this.LevelForEmerged)
      {
        if (!ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(this.Id).Achieved)
        {
          this.gameObject.SetActive(false);
          return;
        }

        if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(this.Id) > 0)
        {
          var time = ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(this.Id);
          this.CooldownTimeText.gameObject.SetActive(time > 0);
          this.CooldownTimeHandler.SetActive(time > 0);
          this.CooldownTimeText.text = time.ToString();
          // The fill shows elapsed cooldown: 2 steps left of a base of 5 gives 1 - 2/5 = 0.6, and
          // 0 left gives a full 1.
          this.MainSpriteRenderer.fillAmount = 1f - (1.0f * time) / this.baseCooldownTime;
        }
      }
      else
      {
        this.gameObject.SetActive(false);
        return;
      }
    }

    void Update()
    {
      // Keypad9 cuts any running cooldown to one step, so the next DecreaseCooldownTime ends it
      // and refills charges.
      if (Input.GetKeyDown(KeyCode.Keypad9))
      {
        if(this.CurrentCooldownTime > 0) this.CurrentCooldownTime = 1;
      }
    }

    /// <summary>
    /// An already emerged skill is shown with its stored cooldown and raises a gameplay event. A
    /// skill whose emerge level equals the current level is shown, marked emerged and animated.
    /// Below LevelForEmerged the skill is hidden, and any other case leaves the active state
    /// unchanged.
    /// </summary>
    public void Initialize()
    {
      if (ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= this.LevelForEmerged)
      {
        if (ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(this.Id).Achieved)
        {
          this.gameObject.SetActive(true);
          this.CurrentCooldownTime = ProfilesController.Instance.CurrentProfile.GetCurrentSkillCooldonwTimeWithId(this.Id);
          this.CooldownTimeText.gameObject.SetActive(CurrentCooldownTime > 0);
          this.CooldownTimeHandler.SetActive(CurrentCooldownTime > 0);
          this.CooldownTimeText.text = CurrentCooldownTime.ToString();
          this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;
          Debug.Log(MainSpriteRenderer.fillAmount);
          // The event name is built from the Id; for example, Id 3 gives "Skill 3 Achieved".
          GameplayController.Instance.InvokeGameplayEvent("Skill " + this.Id.ToString() + " Achieved");
          return;
        }

        if (ProfilesController.Instance.CurrentProfile.GetCurrentLevel() == this.LevelForEmerged)
        {
          this.gameObject.SetActive(true);
          // The stored charge count is left unchanged here.
          this.CurrentCooldownTime = 0;
          ProfilesController.Instance.CurrentProfile.SetSkillEmergedStateWitId(this.Id, true);
          AudioController.Instance.PlaySound(AudioKey.SkillReset);
          this.PlayAnimation("Emerging");
          return;
        }
      }
      else
      {
        this.gameObject.SetActive(false);
        return;
      }
    }

    /// <summary>
    /// Ends the cooldown at once and saves 0. Charges become 2 when the item sharing this Id is
    /// achieved and at least one charge remains, otherwise 1 with Recovery. With the item achieved
    /// but 0 charges, the result is 1.
    /// </summary>
    public void ResetCooldownTime()
    {
      this.CurrentCooldownTime = 0;
      this.CooldownTimeText.gameObject.SetActive(false);
      this.CooldownTimeHandler.SetActive(false);
      this.CooldownTimeText.text = CurrentCooldownTime.ToString();
      this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;
      
      if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(this.Id).Achieved &&
        ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) >= 1)
      {
        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, 2);
      }
      else
      {
        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, 1);
        this.PlayAnimation("Recovery");
      }
      ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(this.Id, this.CurrentCooldownTime);
    }

    /// <summary>
    /// Redraws from CurrentCooldownTime without changing it or the charges; the label is hidden
    /// even while cooldown remains, and Recovery plays only when the cooldown is nonzero.
    /// </summary>
    public void ResetUsage()
    {
      this.CooldownTimeText.gameObject.SetActive(false);
      this.CooldownTimeHandler.SetActive(false);
      this.CooldownTimeText.text = CurrentCooldownTime.ToString();
      this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;

      if (this.CurrentCooldownTime != 0)
      {
        AudioController.Instance.PlaySound(AudioKey.SkillReset);
        this.PlayAnimation("Recovery");
      }
    }

    /// <summary>
    /// While cooldown remains it only redraws. At zero it refills only when no charges are left, to
    /// 2 if the item with this Id is achieved or 1 otherwise, with sound and Recovery.
    /// </summary>
    public void ResetState()
    {
      if (CurrentCooldownTime > 0)
      {
        this.CooldownTimeText.gameObject.SetActive(true);
        this.CooldownTimeHandler.SetActive(true);
        this.CooldownTimeText.text = CurrentCooldownTime.ToString();
        this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;
        return;
      }

      if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) == 0)
      {
        this.CooldownTimeText.gameObject.SetActive(false);
        this.CooldownTimeHandler.SetActive(false);
        this.CooldownTimeText.text = CurrentCooldownTime.ToString();
        this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;
        if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(this.Id).Achieved) ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, 2);
        else ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, 1);
        AudioController.Instance.PlaySound(AudioKey.SkillReset);
        this.PlayAnimation("Recovery");
      }
    }

    /// <summary>
    /// Matches ResetState while cooldown remains; otherwise it hides the display and sets charges
    /// as ResetCooldownTime does, but leaves the stored cooldown untouched.
    /// </summary>
    public void ResetStateAfterTutorial()
    {
      if (CurrentCooldownTime > 0)
      {
        this.CooldownTimeText.gameObject.SetActive(true);
        this.CooldownTimeHandler.SetActive(true);
        this.CooldownTimeText.text = CurrentCooldownTime.ToString();
        this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;
        return;
      }

      this.CooldownTimeText.gameObject.SetActive(false);
      this.CooldownTimeHandler.SetActive(false);
      this.CooldownTimeText.text = CurrentCooldownTime.ToString();
      this.MainSpriteRenderer.fillAmount = 1f - (1.0f * CurrentCooldownTime) / this.baseCooldownTime;

      if (ProfilesController.Instance.CurrentProfile.GetItemStateWithId(this.Id).Achieved &&
        ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) >= 1)
      {
        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, 2);
      }
      else
      {
        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, 1);
        this.PlayAnimation("Recovery");
      }
    }

    /// <summary>
    /// Counts down only while no charges are left. For example, cooldown 1 with 0 charges becomes
    /// 0, ResetState refills to 1 or 2, and 0 is saved.
    /// </summary>
    public void DecreaseCooldownTime()
    {
      if (this.CurrentCooldownTime != 0 && ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) == 0)
      {
        this.CurrentCooldownTime--;
        this.ResetState();
        ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(this.Id, this.CurrentCooldownTime);
      }
    }

    // Public Methods
    public void PlayAnimation(string name)
    {
      // Re-enables the Animator, and layer -1 with normalized time 0 restarts the first state with
      // this name even if it is already playing.
      this.Animator.enabled = true;
      this.Animator.Play(name, -1, 0f);
    }

    /// <summary>
    /// Must be started with StartCoroutine; StopAllCoroutines in RequestUsing or OnMouseEnter
    /// cancels a pending call.
    /// </summary>
    public IEnumerator PlaAnimationWithDelay(string name, float delay)
    {
      yield return new WaitForSeconds(delay);
      PlayAnimation(name);
    }

    /// <summary>
    /// Allowed when the cooldown is over and a charge is left, or always with IsForceClick. It
    /// spends nothing, because Using does that. With more than one charge, "Using With Extra" plays
    /// instead.
    /// </summary>
    public void RequestUsing()
    {
      if ((this.CurrentCooldownTime == 0 && ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) > 0) || this.IsForceClick)
      {
        this.StopDescriptionWindowCoroutine();
        // Also cancels delayed animations and the description timer, so nothing started earlier
        // fires after use.
        this.StopAllCoroutines();
        this.RequestUsingEvent.MainEvent.Invoke();
        if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) > 1) this.PlayAnimation("Using With Extra");
        else this.PlayAnimation("Using");
      }
    }

    public void Using()
    {
      if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) > 0 || this.IsForceClick)
      {
        // A forced use fires UsingEvent without touching charges or cooldown.
        if (IsForceClick) this.UsingEvent.MainEvent.Invoke();
        else
        {
          this.UsingEvent.MainEvent.Invoke();
          ProfilesController.Instance.CurrentProfile.SetCurrentSkillCountWithId(this.Id, ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) - 1);
          // For example, 2 charges drop to 1 with no cooldown; 1 drops to 0, and the cooldown
          // restarts at BaseCooldownTime and is saved.
          if (ProfilesController.Instance.CurrentProfile.GetCurrentSkillCountWithId(this.id) == 0)
          {
            CurrentCooldownTime = BaseCooldownTime;
            ProfilesController.Instance.CurrentProfile.SetCurrentSkillCooldownTimeWithId(this.Id, this.CurrentCooldownTime);
          }
        }
      }
    }

    public IEnumerator DoWithDelay(UnityEngine.Events.UnityAction action, float delay)
    {
      yield return new WaitForSeconds(delay);
      action?.Invoke();
    }

    // Private Event Methods
    private void OnMouseDown()
    {
      // Unity calls this for clicks on the object's collider; an open window blocks the click
      // unless IsForceClick is set.
      if (!Game.Instance.AnyWindowActive || this.IsForceClick) this.RequestUsing();
    }

    private void OnMouseEnter()
    {
      // Stopping all coroutines first keeps a single pending timer, so the description appears
      // 0.75 s after the pointer rests on an idle skill.
      if (this.CurrentCooldownTime == 0 && !Game.Instance.AnyWindowActive)
      {
        this.StopAllCoroutines();
        this.DescriptionWindowCoroutine = StartCoroutine(
          DoWithDelay(
            () => { DescriptionWindowObject?.SetActive(true); },
            delay: 0.75f
          )
        );
      }
    }

    private void StopDescriptionWindowCoroutine()
    {
      // Clears the handle so a finished coroutine is not stopped again, and hides the window
      // whether or not the timer fired.
      if (this.DescriptionWindowCoroutine != null) StopCoroutine(DescriptionWindowCoroutine);
      this.DescriptionWindowCoroutine = null;
      this.DescriptionWindowObject?.SetActive(false);
    }

    private void OnMouseExit()
    {
      // Uses OnMouseEnter's condition, widened by IsForceClick, before closing the description.
      if ((this.CurrentCooldownTime == 0 && !Game.Instance.AnyWindowActive) || this.IsForceClick)
      {
        this.StopDescriptionWindowCoroutine();
      }
    }
  }
}
