using UnityEngine;

/// <summary>
/// The driving camera. It keeps behind its target at the set distance and height, catching up
/// smoothly.
/// </summary>
public class CameraSmoothFollow : MonoBehaviour
{
	public enum eCameraMode
	{
		MoveCamera
	}

	public float mf_Distance = 6f;
	public float mf_Height = 2f;
	public float mf_Damping = 5f;

	eCameraMode me_CameraMode;
	Transform mt_Target;
	// The view point in use, a camera preset of the target's VehicleController. Driving starts
	// on preset 2, and the camera button steps through presets 0 to 2.
	int mi_CameraPoint = 2;

	public void UpdateCameraDistanceVal(float _val)
	{
		mf_Distance = _val;
	}

	public void UpdateCameraHeightVal(float _val)
	{
		mf_Height = _val;
	}

	public void ChangeTarget(Transform _target)
	{
		mt_Target = _target;
	}

	// MoveCamera follows the target. _point would hold the camera still in another mode, and
	// this game has none.
	public void ChangeModeOfCamera(eCameraMode _mode, Transform _point)
	{
		me_CameraMode = _mode;
	}

	public void OnCameraButtonChnageCameraPoint()
	{
		mi_CameraPoint = (mi_CameraPoint + 1) % 3;
		VehicleController _vehicle = mt_Target.GetComponent<VehicleController> ();
		UpdateCameraDistanceVal (_vehicle._cameraVal [mi_CameraPoint]._fDistance);
		UpdateCameraHeightVal (_vehicle._cameraVal [mi_CameraPoint]._fHeight);
	}

	void LateUpdate()
	{
		if (me_CameraMode != eCameraMode.MoveCamera || mt_Target == null)
		{
			return;
		}
		// Behind is opposite to where the target faces, from its turn about y.
		float _yaw = mt_Target.localEulerAngles.y * Mathf.Deg2Rad;
		Vector3 _wanted = mt_Target.position + new Vector3 (-Mathf.Sin (_yaw) * mf_Distance, mf_Height, -Mathf.Cos (_yaw) * mf_Distance);
		transform.position = Vector3.Lerp (transform.position, _wanted, mf_Damping * Time.deltaTime);
	}
}
