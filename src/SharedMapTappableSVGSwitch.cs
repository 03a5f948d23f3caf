/*
 * Cycles a renderer through a fixed array of SVGs each time its object is tapped, and plays a
 * sound on every tap. Taps arrive through a DPRaycastReceiver on the same object, if one exists.
 */
using UnityEngine;

using SVGImporter;
using DPCommon;

public class SharedMapTappableSVGSwitch : MonoBehaviour
{
	[SerializeField]
	private SVGRenderer renderer;
	[SerializeField]
	private SVGAsset[] svgs;
	[SerializeField]
	private int startingIndex;

    [SerializeField]
    private string soundToPlay;
    [SerializeField]
    private SoundPlayer soundPlayer;

	private int index;

    #region Methods

    private void Start()
    {
		DPRaycastReceiver receiver = GetComponent<DPRaycastReceiver>();
		if(receiver)
		{
			// Removing the handler before adding it keeps a single subscription if Start
			// subscribes again.
			receiver.OnTouchAndRelease -= OnTouched;
			receiver.OnTouchAndRelease += OnTouched;
		}

		// startingIndex must be a valid index into svgs.
		index = startingIndex;
		SetSVG(startingIndex);
    }

	private void OnTouched(DPRaycastHit hit)
	{
		GoToNextSVG();
        soundPlayer.Play(soundToPlay);
	}
	private void GoToNextSVG()
	{
		// Wraps to the first graphic after the last one; with 3 SVGs, index 2 becomes 0.
		index = index + 1 >= svgs.Length ? 0 : index + 1;
		SetSVG(index);		
	}

	private void SetSVG(int index)
	{
		renderer.vectorGraphics = svgs[index];
	}    
    #endregion Methods
}
