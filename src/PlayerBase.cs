using UnityEngine;

/// <summary>
/// The human archer: aims with the on-screen controller. AIController shoots on its own.
/// </summary>
public class PlayerBase : MonoBehaviour {
	const string DrawState = "Base Layer.Draw";
	// Seconds the human has for a shot
	const float ShotTime = 15f;
	static bool controllerTutorialShown;

	public GameObject arrowPrefab;
	public AudioClip fireArrow;

	protected Transform MyTransform;
	protected Animator MyAnimator;
	protected Transform lfist;
	protected Transform rfist;
	protected Arrow arrow;
	protected bool aiming;
	protected float velocity;
	protected int stringArrowState = Animator.StringToHash(DrawState);

	float timeLeft;
	bool pressed;
	Vector3 lastMouse;
	// Aim point on the target's face, in target radii
	Vector3 aimOffset;

	protected MatchController match {
		get { return MatchController.instance; }
	}

	void Awake() {
		MyTransform = transform;
		MyAnimator = GetComponent<Animator>();
		lfist = MyTransform.Find("lfist");
		rfist = MyTransform.Find("rfist");
		// The strength skill sets the arrow's speed; the AI draws like a level 5 archer.
		velocity = 15f + 2f * (isPlayerControlled() ? SkillsController.instance.LevelForKey("strength") : 5);
	}

	public virtual bool isPlayerControlled() {
		return true;
	}

	protected Arrow CreateArrow() {
		GameObject o = (GameObject)Instantiate(arrowPrefab);
		match.roundObjects.Add(o);
		o.transform.position = rfist.position;
		MyAnimator.Play(DrawState, 0, 0f);
		return o.GetComponent<Arrow>();
	}

	protected float MaxArrowDistance() {
		return velocity * 2f;
	}

	protected void PlaySound(AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip, MyTransform.position);
	}

	public void RotateToTarget(Transform target) {
		Vector3 dir = target.position - MyTransform.position;
		dir.y = 0;
		MyTransform.rotation = Quaternion.LookRotation(dir);
	}

	public virtual void ShootArrow() {
		arrow = CreateArrow();
		aimOffset = Vector3.zero;
		timeLeft = ShotTime;
		pressed = false;
		aiming = true;
		match.ui.ShowController();
		if (!controllerTutorialShown) {
			match.ui.ShowControllerTutorial();
		}
	}

	// The aim's final size: smaller with the precision skill, larger for a harder shot.
	float AimSize() {
		float difficulty = match.shootingPositions.normalizedShotDifficultyForRound(match.round);
		return (0.3f - 0.025f * SkillsController.instance.LevelForKey("precission")) * (0.5f + difficulty);
	}

	void Update() {
		if (!aiming || Time.timeScale == 0f) {
			return;
		}
		MatchUI ui = match.ui;
		timeLeft -= Time.deltaTime;
		ui.ShowTimer(Mathf.Max(0f, timeLeft));

		Vector3 mouse = Input.mousePosition;
		Vector2 center = ui.ControllerCenter();
		float half = ui.controller.width * 0.5f;
		if (!pressed && Input.GetMouseButtonDown(0) && Mathf.Abs(mouse.x - center.x) <= half && Mathf.Abs(mouse.y - center.y) <= ui.controller.height * 0.5f) {
			pressed = true;
			lastMouse = mouse;
			controllerTutorialShown = true;
			ui.HideControllerTutorial();
			ui.SetAimVisible(AimSize());
		}
		if (pressed) {
			// A drag across half the controller moves the aim by one target radius.
			aimOffset += (mouse - lastMouse) / half;
			lastMouse = mouse;
		}
		if ((pressed && Input.GetMouseButtonUp(0)) || timeLeft <= 0f) {
			Fire();
		}
	}

	void Fire() {
		aiming = false;
		pressed = false;
		match.ui.HideController();
		match.ui.HideTimer();
		match.ui.AimVisible(false);

		// The aim sways less with the stillness skill, the wind carries the shot sideways, and the
		// shot lands somewhere within the aim.
		float t = ShotTime - timeLeft;
		float sway = 0.015f * (10 - SkillsController.instance.LevelForKey("stillness"));
		float angle = Random.Range(0f, 2f * Mathf.PI);
		float spread = AimSize() * Random.Range(0f, 1f);
		Vector3 offset = aimOffset + sway * new Vector3(Mathf.Sin(1.3f * t), Mathf.Sin(2.1f * t), 0) + spread * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
		offset.x += match.wind * 0.04f;

		TargetController target = match.target.target;
		Vector3 center = target.transform.position;
		Vector3 dir = center - MyTransform.position;
		Vector3 right = new Vector3(dir.z, 0, -dir.x).normalized;
		Vector3 hitPoint = center + (right * offset.x + Vector3.up * offset.y) * target.radius;
		arrow.FireToHitPoint(hitPoint, velocity, MaxArrowDistance());
		arrow = null;
		PlaySound(fireArrow);
	}
}
