/*
 * Chooses which comic prefab to spawn under Parent. Each ComicsSettings entry pairs a prefab with
 * a world, a level and flags, and CanEnable compares these with the current profile's progress and
 * its comic shown-flags. Awake and ShowComics spawn the first auto-enabled entry whose CanEnable
 * holds. EnableComicsWithId spawns a given id only if it has not been shown. Each call spawns at
 * most one comic.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class ComicsController : MonoBehaviour
    {
        [SerializeField] private List<ComicsSettings> comicsSettings;

        [SerializeField] private GameObject parent;

        public List<ComicsSettings> ComicsSettings { get => comicsSettings; set => comicsSettings = value; }
        public GameObject Parent { get => parent; set => parent = value; }

        /// <summary>
        /// Runs on load and spawns at most one comic, the first in list order that qualifies;
        /// ShowComics runs the same scan on demand.
        /// </summary>
        public void Awake()
        {
            for (int i = 0; i < ComicsSettings.Count; i++)
            {
                if (ComicsSettings[i].CanEnable() && ComicsSettings[i].AutoEnable)
                {
                    Create(ComicsSettings[i].MainObject);
                    return;
                }
            }
        }

        public void ShowComics()
        {
            for (int i = 0; i < ComicsSettings.Count; i++)
            {
                if (ComicsSettings[i].CanEnable() && ComicsSettings[i].AutoEnable)
                {
                    Create(ComicsSettings[i].MainObject);
                    return;
                }
            }
        }

        /// <summary>
        /// SetParent keeps the world transform by default, so scale and local position are reset to
        /// place the comic at Parent's origin at unit scale.
        /// </summary>
        private void Create(GameObject prefab)
        {
            GameObject comicsObject = Instantiate(prefab);
            comicsObject.transform.SetParent(Parent.transform);
            comicsObject.transform.localScale = Vector3.one;
            comicsObject.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Ignores AutoEnable and the level checks of CanEnable; only the id and the shown flag
        /// decide. Unknown or already shown ids spawn nothing, and only the first entry with a
        /// matching id is considered.
        /// </summary>
        public void EnableComicsWithId(int id)
        {
            for (int i = 0; i < ComicsSettings.Count; i++)
            {
                if (ComicsSettings[i].Id == id && ProfilesController.Instance.CurrentProfile.GetComicsShowedStateWithId(ComicsSettings[i].Id).Achieved == false)
                {
                    Create(ComicsSettings[i].MainObject);
                    return;
                }
            }
        }
    }

    [System.Serializable]
    public class ComicsSettings
    {
        [SerializeField] private int id;

        [SerializeField] private int world;
        [SerializeField] private int level;

        [SerializeField] private bool autoEnable;
        [SerializeField] private bool afterCompleteLevel;

        [SerializeField] private GameObject mainObject;

        public int Id { get => id; set => id = value; }
        public int World { get => world; set => world = value; }
        public int Level { get => level; set => level = value; }
        public bool AutoEnable { get => autoEnable; set => autoEnable = value; }
        public bool AfterCompleteLevel { get => afterCompleteLevel; set => afterCompleteLevel = value; }
        public GameObject MainObject { get => mainObject; set => mainObject = value; }

        public bool CanEnable()
        {
            int levelInWorldCount = Game.Instance.LevelInWorldCount;

            // The world comes from GetMaximumAvailableLevel with 1-based level numbers: with
            // LevelInWorldCount 10, level 10 gives (10 - 1) / 10 = 0 and level 11 gives 1.
            // LevelInWorldCount must be above zero or the division throws.
            int worldId = (ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() - 1) / levelInWorldCount;
            int levelId = ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel();

            // AfterCompleteLevel entries look at GetMaxCompleteLevelInWorld for that world, and
            // other entries at the level data for GetMaximumAvailableLevel itself.
            LevelData levelData = AfterCompleteLevel ? ProfilesController.Instance.CurrentProfile.GetMaxCompleteLevelInWorld(worldId) : ProfilesController.Instance.CurrentProfile.GetLevelData(levelId);

            // The entry qualifies only if that level data exists, its World equals the profile's
            // CurrentWorld, its Level equals the level's Id, the level is open and the comic is
            // not yet shown.
            return (levelData != null && World == ProfilesController.Instance.CurrentProfile.ProfileData.CurrentWorld && Level == levelData.Id && levelData.IsOpen && ProfilesController.Instance.CurrentProfile.GetComicsShowedStateWithId(Id).Achieved == false);
        }
    }
}
