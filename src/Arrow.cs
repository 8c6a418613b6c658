using UnityEngine;

/// <summary>
/// An arrow in flight: goes in a straight line at its velocity, stops on a holder in its path,
/// and reports its score to the match where it lands.
/// </summary>
public class Arrow : MonoBehaviour {
	Vector3 direction;
	float speed;
	float distanceLeft;
	bool flying;
	bool reachesPoint;

	public float FlightTimeToPoint(Vector3 point, float velocity) {
		return Vector3.Distance(transform.position, point) / velocity;
	}

	public void FireToHitPoint(Vector3 hitPoint, float velocity, float maxDistance) {
		float distance = Vector3.Distance(transform.position, hitPoint);
		direction = (hitPoint - transform.position).normalized;
		transform.rotation = Quaternion.LookRotation(direction);
		speed = velocity;
		// An arrow that cannot reach the point falls short and misses.
		reachesPoint = distance <= maxDistance;
		distanceLeft = Mathf.Min(distance, maxDistance);
		flying = true;
	}

	void Update() {
		if (!flying) {
			return;
		}
		float step = Mathf.Min(speed * Time.deltaTime, distanceLeft);
		RaycastHit hit;
		if (Physics.Raycast(new Ray(transform.position, direction), out hit) && hit.distance <= step && hit.transform.tag != "target") {
			transform.position = hit.point;
			Land(0);
			return;
		}
		transform.position += direction * step;
		distanceLeft -= step;
		if (distanceLeft <= 0f) {
			Land(reachesPoint ? Score() : 0);
		}
	}

	// Within the target's radius the rings give the score, outside it is a miss.
	int Score() {
		TargetController target = MatchController.instance.target.target;
		Vector3 local = Quaternion.Inverse(target.transform.rotation) * (transform.position - target.transform.position) / target.radius;
		local.z = 0;
		return local.magnitude <= 1f ? target.ScoreFromLocalImpactPoint(local) : 0;
	}

	void Land(int score) {
		flying = false;
		MatchController.instance.OnArrowLanded(score);
	}
}
