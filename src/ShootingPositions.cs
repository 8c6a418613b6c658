/*
 * Holds the per-round shooting setups and derives scoring and difficulty from them. Awake scans
 * every position's distance once to fix minDistance and maxDistance, which
 * normalizedShotDifficultyForRound later uses to scale a round's distance into 0–1.
 * positionForRound maps any round number onto the list cyclically. Each GamePosition can build its
 * stage by spawning holder objects between target and archer and turning them, and the target,
 * toward the archer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShootingPositions : MonoBehaviour
{
    private Transform MyTransform;

	public GameObject holderPrefab;

//表示位置情報の一覧を保持する変数
	public List<GamePosition> gamePositions = new List<GamePosition>();

    public float minDistance { get; private set; }
    public float maxDistance { get; private set; }

//*-*-*-*-*-*-*-*-*-*-*-*-*//
//関数名	：instance
//引数		：なし        
//戻り値	：ShootingPositions
//説明		：シーン中にあるShootingPositionsを参照させるプロパティ.
//　　　　　　　　　　参照したらこのゲームオブジェクトのShootingPositionsを返す
//*_*_*_*_*_*_*_*_*_*_*_*_*//
    static public ShootingPositions instance
    {
		get
		{
			return GameObject.Find ("ShootingPositions").GetComponent<ShootingPositions>();
		}
    }
    //クラスインスタンス化時に呼ばれる
    void Awake()
    {
		//各位置の距離から最小・最大距離を求める
        for (int i = 0; i < gamePositions.Count; i++)
        {
			//距離を取得
            GamePosition shootingPosition = gamePositions[i];
			float distance = shootingPosition.distanceForPosition ();
			//最初の位置なら最小・最大距離をその距離にする
            if (i == 0)
            {
                // The first entry seeds both bounds, so later entries only widen them; with an
                // empty list both stay 0.
                minDistance = maxDistance = distance;
            }
			//2つ目以降は最小・最大距離を更新していく
            else
            {
                if (distance < minDistance)
                {
                    minDistance = distance;
                }
                else if (distance > maxDistance)
                {
                    maxDistance = distance;
                }
            }
        }
    }

//*-*-*-*-*-*-*-*-*-*-*-*-*//
//関数名	：positionForRound
//引数		：round        
//戻り値	：GamePosition
//説明		：引数として取ったroundを使ってGamePositionsの中から位置を選択する
//*_*_*_*_*_*_*_*_*_*_*_*_*//
    public GamePosition positionForRound(int round)
    {
		// Rounds wrap around the list: with 3 positions, round 4 gives index 1; a negative
		// remainder such as -1 is clamped to index 0.
		return gamePositions[Mathf.Clamp(round % gamePositions.Count, 0, gamePositions.Count)];
    }

//*-*-*-*-*-*-*-*-*-*-*-*-*//
//関数名	：normalizedShotDifficultyForRound
//引数		：round        
//戻り値	：float
//説明		：roundの位置の距離を最小～最大距離で0～1に正規化した難易度を返す
//*_*_*_*_*_*_*_*_*_*_*_*_*//
    public float normalizedShotDifficultyForRound(int round)
    {
        GamePosition shootingPosition = positionForRound(round);
        // Equal bounds would divide by zero, so a neutral 0.5 is returned instead.
        if (maxDistance == minDistance)
        {
            return 0.5f;
        }
        // Example: min 2, max 6, distance 3 gives (3-2)/(6-2) = 0.25.
        return (shootingPosition.distanceForPosition() - minDistance) / (maxDistance - minDistance);
    }

	[System.Serializable]
	public class HolderDef
	{
		public HolderController.HolderParams p;
		public float distance;
		public Transform position;
	}

	[System.Serializable]
	public class GamePosition
    {
		public Transform targetPos;
		public Transform archerPos;
		public bool keepOriginalDistance;
		public float distance = 3f;

		public int roundScoreArrowCount = 5;
		public int requiredRoundScore;

		public int numArrows = 5;

		public float markerDistance = 2f;
		public int windSpeed;

		public bool dontUseMarkers;
		
		public List<HolderDef> holders = new List<HolderDef> ();


        public bool isRoundScoreSet()
        {
            return requiredRoundScore > 0;
        }

        public int roundScore(int numArrows)
        {
			// Scales the required score by arrows shot using integer division: 40 required, 3
			// arrows, 5 per round gives 120/5 = 24.
			return Mathf.Max(0, requiredRoundScore * numArrows / roundScoreArrowCount);
        }			

        public float distanceForPosition()
        {
			if (keepOriginalDistance) 
			{
				// Measured from the live transforms, so moving either one changes the value.
				return Vector3.Distance (targetPos.position, archerPos.position);
			}

			return distance;
        }

        public void CreateStage(Target target, List<GameObject> createdObjects, GameObject holderPrefab)
        {
			if (holders == null || holders.Count == 0) 
			{
				target.RotateToPlayer (archerPos.position);
				return;
			}

			// Unit vector from target toward archer, so h.distance places a holder that far in
			// front of the target.
			Vector3 dir = (archerPos.position - targetPos.position).normalized;
			foreach(HolderDef h in holders)
			{
				GameObject o = Instantiate(holderPrefab) as GameObject;
				HolderController c = o.GetComponent<HolderController>();
				// Each spawned holder is added to the caller's list so the caller can keep track
				// of it.
				createdObjects.Add(o);
				c.SetHolderParams(h.p);

				if(h.position != null)
				{
					c.transform.position = h.position.position;
				}
				else
				{
					Vector3 targetPosition = targetPos.position + dir * h.distance;
					c.transform.position = targetPosition;
				}

				c.RotateToPlayer(archerPos.position);
			}

			target.RotateToPlayer (archerPos.position);
        }

    }
}
