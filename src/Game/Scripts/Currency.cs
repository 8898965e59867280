/*
 * Pairs a currency type with a quantity that can never go negative, because the Quantity setter
 * clamps below-zero values to 0, and the two-argument constructor also goes through it.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
  [Serializable] 
  public class Currency
  {
    [SerializeField]
    private CurrencyTypes type;
    [SerializeField]
    private int quantity; 

    public CurrencyTypes Type { get => type; set => type = value; }
    public int Quantity 
    { 
      get => quantity; 
      set 
      { 
        if (value < 0) value = 0; 
        quantity = value; 
      } 
    }

    public Currency() { }

    public Currency(CurrencyTypes type, int quantity) 
    { 
      Type = type; 
      Quantity = quantity; 
    }
  }
}
