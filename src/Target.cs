/*
 * Wraps a target whose scoring part is the child named "Sphere", and predicts that part's position
 * and turns the target toward the player.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public TargetController target
	{
		get;
		private set;
	}

	protected Transform MyTransform;

	private void Awake()
	{
		MyTransform = transform;
		target = transform.Find("Sphere").GetComponent<TargetController>();
	}

	/// <summary>
	/// Adds the offset that a HolderController parent predicts for the given time; with no parent
	/// or no holder, returns the sphere's current position.
	/// </summary>
	public Vector3 PositionAfterTime(float time)
	{
		if(MyTransform.parent == null)
		{
			return target.transform.position;
		}

		HolderController holder = MyTransform.parent.GetComponent<HolderController>();
		if(holder == null)
		{
			return target.transform.position;
		}

		return target.transform.position + holder.MovableObjectPositionOffsetAfterTime(time);
	}

	public void RotateToPlayer(Vector3 playerPos)
	{
		// Faces the player, then tilts by 270° about x; forcing the x angle back to 270 leaves
		// only the other two angles following the player.
		Quaternion lookRotation = Quaternion.LookRotation(playerPos - transform.position) * Quaternion.AngleAxis(270f, Vector3.right);
		Vector3 eulerRotation = lookRotation.eulerAngles;
		eulerRotation.x = 270f;
		transform.rotation = Quaternion.Euler(eulerRotation);
	}
}
