/*
 * On Start, creates an Affect, parses its LifeTimeInString with ru-RU date rules and turns the
 * Affect into JSON through JsonUtility.
 */
using MelsaVo;
using System;
using System.Globalization;
using UnityEngine;

public class WorkshopController : MonoBehaviour
{
    void Start()
    {
        Affect affect = new MelsaVo.Affect();
        
        DateTime date = System.DateTime.Parse(affect.LifeTimeInString, CultureInfo.CreateSpecificCulture("ru-RU"));
        string output = JsonUtility.ToJson(affect);
        

    }
}
