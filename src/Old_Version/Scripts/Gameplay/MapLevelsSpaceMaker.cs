using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Для чего:
/// Позиционировать префабы уровней (кнопок) в зависимости от значений стартовой точки 
/// и шага между кнопками. 
/// 
/// Как это работает:
/// Переменная int i - мощность (индекс) кнопки. Глядя на наибольшую мощность можно понять количество кнопок.
/// Формула: localPos = startPos + step * i.
/// 
/// В данный момент используется только функция OnEnable - вызывает при включении префаба.
/// </summary>
[ExecuteInEditMode]
public class MapLevelsSpaceMaker : MonoBehaviour
{
    [Space]
    [SerializeField]
    private Vector3 startPosition;
    [Space]
    [SerializeField]
    private Vector3 step;
    [Space]
    [SerializeField]
    private List<GameObject> levelsObjects;

    void OnEnable()
    {
        for (int i = 0; i < levelsObjects.Count; i++)
        {
            // With step (100,0,0), the third button (i = 2) lands at startPosition + (200,0,0).
            // ExecuteInEditMode makes this also run in the editor.
            levelsObjects[i].transform.localPosition = startPosition + step * i;
        }
    }
}
