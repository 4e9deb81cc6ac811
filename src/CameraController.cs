using UnityEngine;

public class CameraController : MonoBehaviour {

    public static CameraController instance;
    private tk2dCamera mainCamera;

    private void Awake()
    {
        mainCamera = gameObject.GetComponent<tk2dCamera>();
        // This needs a tk2dCamera on the same object with at least one resolution override; the
        // first override is forced to fit width.
        mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
        // This turns off multi-touch for the whole app, not just for this camera.
        Input.multiTouchEnabled = false;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
