/*
 * Inspector-serializable dictionary from item id strings to sprites.
 */
using RotaryHeart.Lib.SerializableDictionary;
using System;
using UnityEngine;


[Serializable]
public class DictionaryItemSprites : SerializableDictionaryBase<string, Sprite>
{

}
