// Stand-in for the two classes of the car-controller asset that this project calls. No car is
// driven: RCC_CarControllerV3 only holds its switches, RCC_MobileButtons only shows the controls.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl;
}

public class RCC_MobileButtons : MonoBehaviour
{
	public GameObject steeringWheel;
	public GameObject gasBrakeButtons;

	/// <summary>Shows the controls that StaticVariables.mControlState names.</summary>
	public void ControlsSet ()
	{
		steeringWheel.SetActive (StaticVariables.mControlState == eCONTROLS.Steering);
		gasBrakeButtons.SetActive (StaticVariables.mControlState == eCONTROLS.Button);
		InGameUIHandler.Instance.ChangeImage ();
	}

	/// <summary>Switches between steering and buttons.</summary>
	public void ChangeControls ()
	{
		StaticVariables.mControlState = StaticVariables.mControlState == eCONTROLS.Steering ? eCONTROLS.Button : eCONTROLS.Steering;
		ControlsSet ();
	}
}
