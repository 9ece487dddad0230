/*
 * Plain data holders for modal dialogs. ModalPanelDetails groups a title, a question, images and
 * optional button, slider and build settings. EventButtonDetails pairs a button's label and
 * background with the UnityAction to run when the button is chosen, as LevelMapController does for
 * its confirm dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModalPanelDetails
{
	public string title;
	public string question;
	public Sprite iconImage;
	public Sprite panelBackgroundImage;
	public EventButtonDetails button1Details;
	public EventButtonDetails button2Details;
	public EventButtonDetails button3Details;
	public EventButtonDetails button4Details;
	public BuildDetails buildingDetails;
	public EventSliderDetails sliderDetails;
	public EventButtonDetails yesButtonDetails;
	public EventButtonDetails removeBuildingDetails;
	public BuildDetails addProduceDetails;
	public EventButtonDetails chooseProduceTypeDetails;
	public EventButtonDetails confirmButtonDetails;
	public EventButtonDetails confirmProduceDetails;
}
public class EventButtonDetails
{
	public string buttonTitle;
	public Sprite buttonBackground;
	public GameObject referenceObject;
	public UnityEngine.Events.UnityAction action;
	public bool Deactivated;
}
public class EventSliderDetails
{

}

public class BuildDetails
{
	public string buildName;
	public List<ElementCollection> customCosts;
}
