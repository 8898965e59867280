/*
 * Shows one profile's name on a button. Initialize binds the profile and shows the object, while
 * Deinitialize clears it and hides the object. Select asks ProfilesController to select that
 * profile by its name.
 */
using TMPro;
using UnityEngine;

namespace MelsaVo
{
    public class ProfileButton : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text nameText;

        [HideInInspector]
        private Profile profile;

        public TMP_Text NameText { get => nameText; set => nameText = value; }
        public Profile Profile { get => profile; set => profile = value; }

        public void Initialize(Profile profile)
        {
            Profile = profile;
            NameText.text = profile.ProfileData.Name;
            gameObject.SetActive(true);
        }

        public void Deinitialize()
        {
            Profile = null;
            gameObject.SetActive(false);
        }

        public void Select()
        {
            ProfilesController.Instance.SelectProfile(Profile.ProfileData.Name);
        }
    }
}
