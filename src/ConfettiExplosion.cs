/*
 * Spawns a burst of pooled ConfettiPiece objects under this object. Each piece gets a direction,
 * distances, size, lifetime and colour drawn at random from the min/max pairs and the gradient.
 * The burst runs on enable when onEnable is set.
 */
using UnityEngine;

public class ConfettiExplosion : MonoBehaviour
{
	[Header("References")]
	public ConfettiPiece original;
	public int pieces;
	public float minShootDistance;
	public float maxShootDistance;
	public float minDropDistance;
	public float maxDropDistance;
	public float minSize;
	public float maxSize;
	public float minDuration;
	public float maxDuration;
	public Gradient colorRange;

	[Header("Settings")]
	public bool onEnable = true;

	void OnEnable()
	{
		if(onEnable) Explode();
	}

	public void Explode()
	{
		Pool.putChildren(this);
		for(int piece = 0; piece < pieces; piece++)
		{
			ConfettiPiece confetti = Pool.get(this, original);

			// insideUnitCircle.normalized gives a unit direction in the XY plane, and each range
			// is sampled on its own.
			confetti.Setup(Random.insideUnitCircle.normalized, Randomg.Range(minShootDistance, maxShootDistance), Randomg.Range(minDropDistance, maxDropDistance), Randomg.Range(minSize, maxSize), Randomg.Range(minDuration, maxDuration), colorRange.Evaluate(Randomg.Range01()));
		}

	}

}
