/*
 * Runs a computer-controlled archer: each shot aims at a random direction from the target centre,
 * at an offset sized by a precision value, then fires once the draw animation ends. Precision
 * comes from two difficulty ranges blended by shooting distance or, when the match sets a required
 * round score, from a projected score for this arrow. ShootArrow must run first, since it creates
 * the arrow and sets aiming, which Update needs before it can fire.
 */
using UnityEngine;

public class AIController : PlayerBase
{
	private Vector3 aimPoint;
	private float aimTime;
	/// <summary>
	/// Each range gives offset fractions that apply at the distance in its third argument, here 3
	/// and 9; SetDifficulty replaces both.
	/// </summary>
	private MinMaxRange precisionMin = new MinMaxRange(0, 0.5f, 3);
	private MinMaxRange precisionMax = new MinMaxRange(0, 0.5f, 9);
	private float maxAimTime = 12f;
	public class MinMaxRange
	{
		public float min;
		public float max;
		public float referentValue;

		public MinMaxRange(float min, float max, float referentValue)
		{
			this.min = min;
			this.max = max;
			this.referentValue = referentValue;
		}

		public float RandomInRange(){
			return Random.Range(min,max);
		}
	}
	private float ShotPrecissionForRound(int roundScore)
	{
		int currentScore = match.RoundScore();
		int arrowsAlreadyFired = match.RoundArrowsFired();
		
		int arrowsLeft = match.numArrowsPerRound - arrowsAlreadyFired;
		
		int maxScore = arrowsLeft*10;
		
		int missingScore = roundScore - currentScore;
		
		// Integer division, e.g. 25 points missing with 3 arrows left gives 8 per arrow.
		int arrowScore = missingScore / arrowsLeft;
		
		// For arrowScore 8, max(8,2)/2 is 4, so the integer Random.Range adds -4 to 3, giving 4 to
		// 11, which is then clamped to 10.
		int clampValue = Mathf.Clamp(Mathf.Max(arrowScore,10-arrowScore)/2,1,4);
		
		int projectedValue = Mathf.Clamp(arrowScore+Random.Range(-clampValue, clampValue),0,10);
		
		// What this arrow must score for the arrows after it, at 10 each, to still reach the round score.
		int minScore = missingScore - (maxScore - 10);
		
		int maxPossibleScore = roundScore - currentScore;
		
		projectedValue = Mathf.Clamp(Mathf.Clamp(projectedValue,minScore,maxPossibleScore),0,10);
		
		// Maps the score to an offset fraction: 10 gives 0.01 to 0.05 of the radius, 0 gives about
		// 1.01 to 1.05.
		float precision = (10-projectedValue)*0.1f + Random.Range(0.01f,0.05f);
		return precision;
	}

	public AIController ()
	{
	}

	void Start ()
	{
		MyAnimator = GetComponent<Animator>();
		RotateToTarget(match.target.transform);
	}

	public void SetDifficulty(PlayerInventory.Item difficulty){
		switch (difficulty) {
		case PlayerInventory.Item.HardModeItem:
			precisionMin = new MinMaxRange(0, 0.25f, 3);
			precisionMax = new MinMaxRange(0.05f, 0.6f, 9);
			break;
		case PlayerInventory.Item.MediumModeItem:
			precisionMin = new MinMaxRange(0, 0.35f, 3);
			precisionMax = new MinMaxRange(0.09f, 0.7f, 9);
			break;
		case PlayerInventory.Item.EasyModeItem:
		default:
			precisionMin = new MinMaxRange(0, 0.35f, 3);
			precisionMax = new MinMaxRange(0.1f, 0.8f, 9);
			break;
		}
	}

	public override void ShootArrow ()
	{
		arrow = CreateArrow();

		aimTime = 0;

		float angle = 2 * Mathf.PI * Random.Range(0f,1f);
		float maxDistance = match.shootingPositions.positionForRound(match.round).distanceForPosition();
		
		// Blends linearly between the two ranges by distance, e.g. easy at 6: min 0.05 and max
		// 0.575; negative results become 0.
		float minPrecission = Mathf.Max(0,(precisionMax.min-precisionMin.min)/(precisionMax.referentValue - precisionMin.referentValue)*(maxDistance-precisionMin.referentValue)+precisionMin.min);
		float maxPrecission = Mathf.Max(0,(precisionMax.max-precisionMin.max)/(precisionMax.referentValue - precisionMin.referentValue)*(maxDistance-precisionMin.referentValue)+precisionMin.max);
		Debug.Log("Min max precision "+minPrecission+" "+maxPrecission);
		float shotPrecission = Random.Range(minPrecission, maxPrecission);
		
		int requiredScore = match.requiredRoundScore;
		bool applyScoreRuleChange = requiredScore > 0;
		if(applyScoreRuleChange)
		{
			shotPrecission = ShotPrecissionForRound(requiredScore);
		}
		
		// Puts the offset in the target's XY plane, at radius times precision from its centre.
		aimPoint = match.target.target.radius * shotPrecission * new Vector3(Mathf.Cos(angle),Mathf.Sin(angle),0);
		
		aiming = true;
	}

	void Update () {
		AnimatorStateInfo info = MyAnimator.GetCurrentAnimatorStateInfo(0);
		
		//Update arrow position and rotation
		if(arrow != null && aiming) {
			arrow.transform.position = rfist.position;
			arrow.transform.rotation = Quaternion.LookRotation(lfist.position - rfist.position) *
				Quaternion.AngleAxis(90f,Vector3.right);
		}
		
		// Fires only once the string-draw state has played through.
		if(info.nameHash == stringArrowState && aiming && info.normalizedTime >= 1f)
		{
			TryToFireArrow();
		}
	}

	private void TryToFireArrow(){
		// Leads a moving target by taking the flight time to the current aim and then the target's
		// position after that time.
		float time = arrow.FlightTimeToPoint(match.target.target.transform.position + aimPoint, velocity);
		Vector3 aim = match.target.PositionAfterTime(time) + aimPoint;
		
		Ray ray = new Ray(MyTransform.position, aim-MyTransform.position);
		float distance = Vector3.Distance(aim,MyTransform.position);
		
		bool obstaclesInAim = false;
		RaycastHit hit;
		float radius = match.target.target.radius * 0.2f;
		// Anything the sphere hits that isn't tagged "target" blocks the shot.
		if (Physics.SphereCast(ray, radius, out hit, distance)) 
		{
			obstaclesInAim = hit.transform.tag != "target";
		}

		aimTime += Time.deltaTime;
		// aimTime adds up over frames, so a blocked shot waits at most maxAimTime seconds and then
		// fires anyway.
		if (obstaclesInAim && aimTime < maxAimTime) {
			return;  
		}

		aiming = false;
		aimTime = 0;
		ReleaseArrow (aim);
	}

	private void ReleaseArrow(Vector3 finalAimPoint){
		arrow.FireToHitPoint(finalAimPoint, velocity, MaxArrowDistance());
		// With the arrow cleared, Update stops moving it with the fists.
		arrow = null;
		PlaySound(fireArrow);
	}

	public override bool isPlayerControlled(){
		return false;
	}
}
