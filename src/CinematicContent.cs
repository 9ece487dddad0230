/*
 * Displays one cinematic beat: a Spine character on a UI SkeletonGraphic and a text line revealed
 * by TextReveal. LoadContent clears the text and stores the options. It shows the graphic only
 * when a source SkeletonAnimation is given, then reveals textLines[textPlayLine], or a placeholder
 * when that index is past the end. DisableContent clears and hides both parts.
 * CinematicContentOptions holds these per-beat settings; its bar, zoom and focus fields are not
 * read by CinematicContent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using TMPro;

public class CinematicContent : MonoBehaviour
{
	private SkeletonAnimation skeletonAnimation;
	public SkeletonGraphic skeletonGraphic;

	private TextReveal textReveal;
	public TextMeshProUGUI TextField;
	CinematicContentOptions activeOptions;

	Vector2 spineStartPosition;

	void Awake()
	{
		textReveal = TextField.gameObject.GetComponent<TextReveal>();
		// The starting position is saved so that each load applies positionOffset from the same
		// origin instead of stacking offsets.
		spineStartPosition = skeletonGraphic.rectTransform.localPosition;
	}

	public void LoadContent(CinematicContentOptions _options)
	{
		textReveal.ClearTextField();
		activeOptions = null;
		activeOptions = _options;

		// Without a source skeleton the graphic's active state is left as it was.
		if (activeOptions.skeletonAnimation != null)
		{
			skeletonGraphic.gameObject.SetActive(true);
			LoadSpineContent(_options);
		}


		if (activeOptions.textLines != null)
		{

			if (activeOptions.textLines.Count > 0)
			{

				TextField.gameObject.SetActive(true);
				// With 3 lines, textPlayLine 2 passes (2 >= 2), while textPlayLine 3 fails (2 >=
				// 3) and shows the placeholder.
				if((activeOptions.textLines.Count-1) >= activeOptions.textPlayLine)
				{
					LoadTextContent(activeOptions.textLines[activeOptions.textPlayLine], activeOptions.textColor);
				}
				else
				{
					LoadTextContent("... nothing to say right now", activeOptions.textColor); 
				}
			}
		}
	}

	void LoadSpineContent(CinematicContentOptions _options)
	{
		// The graphic is scaled to 0.1, or to 0.25 when the source is a pip.
		float Transformation = 0.1f;

		if (_options.isPip)
		{
			Transformation = 0.25f;
		}

		// "none" is the constructor default, so an option with no chosen animation hides the
		// graphic instead of initializing it.
		if (_options.animationToPlay != "none")
		{
			skeletonGraphic.rectTransform.localScale = new Vector3(Transformation, Transformation, Transformation);
			skeletonGraphic.rectTransform.localPosition = spineStartPosition + _options.positionOffset;
			skeletonGraphic.skeletonDataAsset = _options.skeletonAnimation.SkeletonDataAsset;
			skeletonGraphic.initialSkinName = _options.skeletonAnimation.initialSkinName;
			skeletonGraphic.startingAnimation = _options.animationToPlay;

			skeletonGraphic.startingLoop = true;
			// The skeleton data, skin and starting animation must all be assigned before
			// Initialize(true) rebuilds the graphic from them.
			skeletonGraphic.Initialize(true);
		}
		else
		{
			skeletonGraphic.gameObject.SetActive(false);
			print("Dont have an animation");
		}
	}

	/// <summary>
	/// This overload keeps whatever color the text field already has.
	/// </summary>
	public void LoadTextContent(string _text)
	{
		TextField.gameObject.SetActive(true);
		textReveal.StartTextReveal(_text);
	}

	public void LoadTextContent(string _text, Color _color)
	{
		TextField.gameObject.SetActive(true);
		TextField.color = _color;
		textReveal.StartTextReveal(_text);
	}

	public void DisableContent()
	{
		activeOptions = null;
		textReveal.ClearTextField();
		skeletonGraphic.gameObject.SetActive(false);
		TextField.gameObject.SetActive(false);
	}
}

/// <summary>
/// Serializable options for one cinematic beat, edited in the inspector and passed to
/// CinematicContent.LoadContent.
/// </summary>
[Serializable]
public class CinematicContentOptions
{
	[Header("Source Object")]
	public bool isPip;
	public Vector2 positionOffset;
	public SkeletonAnimation skeletonAnimation;
	[SerializeField, SpineAnimation] public string animationToPlay;

	[Header("Text")]
	[TextArea(2, 10)]
	public List<string> textLines;
	public int textPlayLine;
	public Color textColor;

	[Header("Cinematic Settings")]
	public bool TopBar;
	public bool BottomBar;
	public float ZoomAmount;
	public float ZoomTime;
	public bool ZoomBackOnExit;
	public Transform FocusPoint;


   

	/// <summary>
	/// The defaults show no animation, the first text line in white, both bars on, and no zoom
	/// change (factor 1) over 0.5 s.
	/// </summary>
	public CinematicContentOptions()
	{
		isPip = false;
		positionOffset = Vector2.zero;
		skeletonAnimation = null;
		animationToPlay = "none";
		textPlayLine = 0;
		textLines = new List<string>();
		textColor = Color.white;

		TopBar = true;
		BottomBar = true;
		ZoomAmount = 1f;
		ZoomTime = 0.5f;
		ZoomBackOnExit = true;
		FocusPoint = null;
	}


}
