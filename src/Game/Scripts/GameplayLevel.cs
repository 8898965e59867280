/*
 * Holds a serializable snapshot of a level: deck card count, tutorial page, one object ID and
 * count, resource ID and quantity lists, temporary effect IDs and a list of card states. Every
 * constructor copies the card-state list element by element. The resource lists passed to the full
 * constructor are kept by reference.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace MelsaVo
{
  [Serializable]
  public class GameplayLevel
  {
    [SerializeField]
    private int cardsInDeckCount;
    [SerializeField]
    private int tutorialPageInLevel;
    [SerializeField]
    private int objectIDInLevel;
    [SerializeField]
    private int objectCountInLevel;
    [SerializeField]
    private List<int> resourcesIDInLevel = new List<int>();
    [SerializeField]
    private List<int> resourcesQuantityInLevel = new List<int>();
    [SerializeField]
    private List<int> tempEffectsIDInLevel = new List<int>();
    [SerializeField]
    private List<GameplayCardState> cardsStates;

    public int CardsInDeckCount { get => cardsInDeckCount; set => cardsInDeckCount = value; }
    public int TutorialPageInLevel { get => tutorialPageInLevel; set => tutorialPageInLevel = value; }
    public int ObjectIDInLevel { get => objectIDInLevel; set => objectIDInLevel = value; }
    public int ObjectCountInLevel { get => objectCountInLevel; set => objectCountInLevel = value; }
    public List<int> ResourcesIDInLevel { get => resourcesIDInLevel; set => resourcesIDInLevel = value; }
    public List<int> ResourcesQuantityInLevel { get => resourcesQuantityInLevel; set => resourcesQuantityInLevel = value; }
    public List<int> TempEffectsIDInLevel { get => tempEffectsIDInLevel; set => tempEffectsIDInLevel = value; }
    public List<GameplayCardState> CardsStates { get => cardsStates; set => cardsStates = value; }

    /// <summary>
    /// cardsStates has no field initializer, so each constructor must create it; the other lists
    /// keep their initializer values here.
    /// </summary>
    public GameplayLevel()
    {
      CardsInDeckCount = 0;
      CardsStates = new List<GameplayCardState>();
    }

    /// <summary>
    /// Throws NullReferenceException if cardsStates is null. Because of the copy, later adds or
    /// removes on the caller's list do not reach this level; TutorialPageInLevel stays 0.
    /// </summary>
    public GameplayLevel(int cardsInDeckCount, List<GameplayCardState> cardsStates)
    {
      CardsInDeckCount = cardsInDeckCount;
      ObjectIDInLevel = 0;
      ObjectCountInLevel = 0;
      ResourcesIDInLevel = new List<int>();
      ResourcesQuantityInLevel = new List<int>();
      CardsStates = new List<GameplayCardState>();
      for (int i = 0; i < cardsStates.Count; i++) CardsStates.Add(cardsStates[i]);
    }

    public GameplayLevel(
      int cardsInDeckCount, 
      int tutorialPageInLevel, 
      int objectIdInLevel,
      int objectCountInLevel,
      List<int> resourcesIDInLevel, 
      List<int> resourcesQuantityInLevel, 
      List<GameplayCardState> cardsStates)
    {
      CardsInDeckCount = cardsInDeckCount;
      TutorialPageInLevel = tutorialPageInLevel;
      ObjectIDInLevel = objectIdInLevel;
      ObjectCountInLevel = objectCountInLevel;
      // Stored as given, so the caller and this level share the same list objects;
      // TempEffectsIDInLevel keeps its empty initializer list.
      ResourcesIDInLevel = resourcesIDInLevel;
      ResourcesQuantityInLevel = resourcesQuantityInLevel;
      CardsStates = new List<GameplayCardState>();
      for (int i = 0; i < cardsStates.Count; i++) CardsStates.Add(cardsStates[i]);
    }

    public void SetCardsInDeckCount(int value)
    {
      CardsInDeckCount = value;
    }

    public void AddCardState(GameplayCardState cardState)
    {
      CardsStates.Add(cardState);
    }

    public void RemoveCardState(GameplayCardState cardState)
    {
      // Removes only the first element that List.Remove finds equal; duplicates stay, and a state
      // that is not present is ignored.
      CardsStates.Remove(cardState);
    }

    public void RemoveAllCardsStates()
    {
      // Swaps in a new list instead of clearing the old one, so a list reference read earlier
      // through CardsStates still holds the old states.
      CardsStates = new List<GameplayCardState>();
    }
  }
}
