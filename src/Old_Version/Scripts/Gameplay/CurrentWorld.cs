/*
 * Shows the selected world on the map screen. SetWorld swaps in the world's background sprite, its
 * localized name and its star total. A scrollbar handler keeps the handle at a fixed size.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrentWorld : MonoBehaviour
{
    public static CurrentWorld instance;
    public int world;
    public List<Sprite> sprites = new List<Sprite>();
    public Image background;
    public TMP_Text worldName;
    public TMP_Text starsText;
    public Scrollbar scrollbar;
    public float originalSize;
    void Start()
    {

        
    }
    public void OnValueChanged(float value)
    {
        scrollbar.size = originalSize;
    }
    void Awake()
    {
        instance = this;
    }
    public void SetWorld(int value)
    {
        int stars = 0;
        world = value;
        // World numbers start at 1, so world 1 uses the first sprite in the list.
        background.sprite = sprites[world - 1];
        worldName.text = MelsaVo.Localizator.GetText("world_" + world.ToString() + "_name");
        // Each world owns 40 consecutive levels, so for world 2 the loop adds up the stars of
        // levels 41 through 80.
        for(int i = 1+(value-1)*40; i <= 40+(value - 1) * 40; i++)
        {
            var levelData = MelsaVo.ProfilesController.Instance.CurrentProfile.GetLevelData(i);
            stars += levelData.StarsCount;
        }
        starsText.text = stars.ToString();
    }
}
