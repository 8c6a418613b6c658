/*
 * Stage-map button for unfinished content: it sinks by 40% of its mesh height while pressed,
 * returns on release, and on click opens CareerMain's in-progress Facebook prompt.
 */
using UnityEngine;

public class InProgressButton : ButtonBase {
	protected Transform	 	myTransform;
	protected Vector3		initialPos;
	protected float			height;
	private CareerMain 		main;
	
	void Awake()
	{
		main = CareerMain.Find();
		myTransform = transform;
		initialPos = myTransform.localPosition;
		height = myTransform.GetComponent<MeshFilter>().sharedMesh.bounds.size.y*myTransform.localScale.z;
	}
	
	public override void OnButtonDown ()
	{
		Vector3 pos = initialPos;
		pos.y-=height*0.4f;
		myTransform.localPosition = pos;
	}
	
	public override void OnButtonUp ()
	{
		myTransform.localPosition = initialPos;
	}
	
	public override bool OnClick ()
	{
		main.onInProgressButtonPressed();
		return true;
	}
}
