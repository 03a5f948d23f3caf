/*
 * Starts every assigned effect again each time this component's object becomes enabled.
 */
using UnityEngine;
using DRATEREX.Town.Core;

public class ReEnableLights : MonoBehaviour 
{
	[SerializeField]
	private EffectController[] effects;

	void OnEnable()
	{
		foreach (var effect in effects)
		{
			effect.Play();
		}
	}
}
