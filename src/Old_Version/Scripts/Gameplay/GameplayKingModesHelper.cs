/*
 * Every frame, reads the current parameter of a card effect and deactivates one or two of three
 * objects (kingObj, qeenObj, jaletObj) depending on its value.
 */
using MelsaVo;
using UnityEngine;

public class KingCheck : MonoBehaviour
{
    [SerializeField] GameObject kingObj;
    [SerializeField] GameObject qeenObj;
    [SerializeField] GameObject jaletObj;
    [SerializeField] GameplayCardEffect kingCardEffect;
    void Awake()
    {

    }

    void Update()
    {
        // Only the values 1, 4, 5, 7, 8 and 11 hide anything, and any other value leaves all three
        // objects as they are. Nothing in this class activates them again.
        switch (kingCardEffect.CurrentEffectParameter)
        {
            case 1:
                jaletObj.SetActive(false);
                return;
            case 4:
                qeenObj.SetActive(false);
                return;
            case 7:                
                kingObj.SetActive(false);
                return;
            case 5:
                jaletObj.SetActive(false);
                qeenObj.SetActive(false);
                return;
            case 8:
                kingObj.SetActive(false);
                jaletObj.SetActive(false);
                return;
            case 11:
                kingObj.SetActive(false);
                qeenObj.SetActive(false);
                return;
        }

    }
}
