/*
 * Abstract ScriptableObject base that gives every settings asset a SettingName.
 */
using UnityEngine;

namespace UnityGame.Obrarex
{
    public abstract class SettingBase : ScriptableObject
    {
        public string SettingName;
    }
}
