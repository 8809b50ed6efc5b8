using UnityEngine;
using Spine;
using Spine.Unity;

public class LoadingFiete : MonoBehaviour {

	public SpriteRenderer shadow;
	public SkeletonRenderer skeletonRenderer;
	public Color32 tint;
	
	// Use this for initialization
	void Start () {
		skeletonRenderer.skeleton.SetColor(tint);
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps the parent centred on the camera in x and y while keeping its own depth.
		transform.parent.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.parent.transform.position.z);
	}
}
