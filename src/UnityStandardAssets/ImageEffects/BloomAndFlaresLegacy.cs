/*
 * Option enums for the legacy bloom effect, each with fixed integer values so saved settings keep
 * their meaning.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public enum BloomScreenBlendMode : int {
        Screen = 0,
        Add = 1,
    }
    
    public enum HDRBloomMode : int {
        Auto = 0,
        On = 1,
        Off = 2,
    }
    
    public enum LensflareStyle34 : int {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2,
    }
    
    public enum TweakMode34 : int {
        Basic = 0,
        Complex = 1,
    }
}
