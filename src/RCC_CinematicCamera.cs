/*
 * Keeps the camera facing the active player vehicle. Each frame it eases its yaw toward the
 * vehicle's yaw plus 180 degrees, then places itself 10 units back along its own forward from the
 * vehicle.
 */
using UnityEngine;

/// <summary>
/// Cinematic camera.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/RCC Cinematic Camera")]
public partial class RCC_CinematicCamera : MonoBehaviour {

    public GameObject pivot;    //  Pivot for rotation.

    public float targetFOV = 60f;   //  Field of view.

    private Vector3 targetPosition;

    private void Start() {

        //  If no pivot is selected, create new one as a child.
        if(!pivot){

            pivot = new GameObject("Pivot");
            pivot.transform.SetParent(transform, false);
            pivot.transform.localPosition = Vector3.zero;
            pivot.transform.localRotation = Quaternion.identity;

        }

    }

    private void Update() {

        if (!RCC_SceneManager.Instance.activePlayerVehicle)
            return;

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, RCC_SceneManager.Instance.activePlayerVehicle.transform.eulerAngles.y + 180f, transform.eulerAngles.z), Time.deltaTime * 3f);
        targetPosition = RCC_SceneManager.Instance.activePlayerVehicle.transform.position;
        // Once the turn settles, the camera faces against the vehicle's heading, so this step puts
        // it in front of the car, looking back at it.
        targetPosition -= (transform.rotation * Vector3.forward) * 10f;

        transform.position = targetPosition;

    }

}
