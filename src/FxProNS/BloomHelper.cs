/*
 * Serializable bloom settings. The Range attributes limit the inspector sliders for threshold,
 * intensity and softness, and Quality picks HDR or LDR.
 */
using UnityEngine;
using System;

namespace FxProNS
{
    [Serializable]
    public class BloomHelperParams
    {
        public EffectsQuality Quality;
        [Range(0f, 0.99f)]
        public float BloomThreshold = 0.8f;
        [Range(0f, 3f)]
        public float BloomIntensity = 1.5f;
        [Range(0.01f, 3f)]
        public float BloomSoftness = 0.5f;

        public Color BloomTint = Color.white;
    }


	public enum EffectsQuality
	{
		HDR,
		LDR
	}


}
