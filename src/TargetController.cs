/*
 * Derives a target's world radius from its mesh and scores a hit by its distance from the centre
 * in the local x/y plane.
 */
using UnityEngine;

public class TargetController : MonoBehaviour
{
	private Transform MyTransform;

	public float radius
	{
		get;
		private set;
	}

	private void Awake()
	{
		MyTransform = transform;

		MeshFilter mesh = MyTransform.GetComponent<MeshFilter>();
		Mesh sharedMesh = mesh.sharedMesh;

		// Half the mesh's x extent, times its own x scale and, if present, the parent's x scale.
		radius = sharedMesh.bounds.size.x * MyTransform.localScale.x * 0.5f;

		if(MyTransform.parent != null)
		{
			radius *= MyTransform.parent.transform.localScale.x;
		}
	}

	/// <summary>
	/// With z dropped and distance d, the score is 11 - clamp(ceil(10d), 1, 10): d = 0.05 scores
	/// 10, d = 0.35 scores 7, and any d above 0.9 scores 1.
	/// </summary>
	public int ScoreFromLocalImpactPoint(Vector3 localImpactPoint)
	{
		localImpactPoint.z = 0;
		float dist = localImpactPoint.magnitude;
		return 11 - Mathf.Clamp((int)Mathf.Ceil(10f * dist), 1, 10);
	}

}
