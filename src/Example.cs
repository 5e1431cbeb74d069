using UnityEngine;
using UnityEngine.UI;

public class Example : MonoBehaviour {

	[SerializeField]
	private float speed;

	[SerializeField]
	private Text text;
	[SerializeField]
	private Camera ui_camera;
	[SerializeField]
	private RectTransform canvasRectT;

	// Use this for initialization
	void Start () {
	}
	
	// Update is related to Framerate interval
	void Update () {
		
		Vector2 viewportPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, this.gameObject.transform.position); // Default Camera in this case implies this is a camera with transform positioning of 0,0,0
		// Subtracting half the canvas size turns screen coordinates into anchored coordinates from
		// the canvas centre, assuming a centred anchor.
		text.rectTransform.anchoredPosition = viewportPosition - canvasRectT.sizeDelta/2;


		this.gameObject.transform.position += Vector3.up * speed * Time.deltaTime;
	}
}
