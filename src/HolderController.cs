using UnityEngine;

/// <summary>
/// An obstacle between archer and target: its movable part swings from side to side.
/// </summary>
public class HolderController : MonoBehaviour {
	[System.Serializable]
	public class HolderParams {
		// Sideways reach of the movable part, and its speed in radians per second
		public float amplitude = 1f;
		public float speed = 1f;
	}

	HolderParams p;
	Transform movable;
	float phase;

	public void SetHolderParams(HolderParams p) {
		this.p = p;
		movable = transform.Find("Movable");
	}

	public void RotateToPlayer(Vector3 playerPos) {
		Vector3 dir = playerPos - transform.position;
		dir.y = 0;
		transform.rotation = Quaternion.LookRotation(dir);
	}

	public Vector3 MovableObjectPositionOffsetAfterTime(float time) {
		float dx = p.amplitude * (Mathf.Sin(phase + p.speed * time) - Mathf.Sin(phase));
		return transform.rotation * new Vector3(dx, 0, 0);
	}

	void Update() {
		phase += p.speed * Time.deltaTime;
		Vector3 local = movable.localPosition;
		local.x = p.amplitude * Mathf.Sin(phase);
		movable.localPosition = local;
	}
}
