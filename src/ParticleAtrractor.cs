using UnityEngine;

/// <summary>
/// Coin-magnet effect: while p is shown, its particles (children) are pulled in to this object and
/// sent out again to their start offsets when they arrive.
/// </summary>
public class ParticleAtrractor : MonoBehaviour
{
	public Transform p;
	public float pullSpeed = 3f;

	private Vector3[] startOffsets;

	void Start()
	{
		startOffsets = new Vector3[p.childCount];
		for (int i = 0; i < startOffsets.Length; i++)
		{
			startOffsets[i] = p.GetChild(i).position - transform.position;
		}
	}

	void LateUpdate()
	{
		if (!p.gameObject.activeInHierarchy)
		{
			return;
		}

		for (int i = 0; i < startOffsets.Length && i < p.childCount; i++)
		{
			Transform particle = p.GetChild(i);
			particle.position = Vector3.MoveTowards(particle.position, transform.position, pullSpeed * Time.deltaTime);
			if (Vector3.Distance(particle.position, transform.position) < 0.05f)
			{
				particle.position = transform.position + startOffsets[i];
			}
		}
	}
}
