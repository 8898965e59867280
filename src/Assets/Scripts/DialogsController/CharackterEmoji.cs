/*
 * Pairs a character's one-char id with the emotion objects that DialogsController.SetEmoji
 * switches when CurrentCharacterID equals CharacterID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class CharackterEmoji
    {
        [SerializeField]
        private char characterID;
        [SerializeField]
        private List<EmojiElement> characterEmotions;

        public char CharacterID { get => characterID; set => characterID = value; }
        public List<EmojiElement> CharacterEmotions { get => characterEmotions; set => characterEmotions = value; }
    }
}
