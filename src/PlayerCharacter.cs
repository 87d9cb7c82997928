using UnityEngine;

/// <summary>
/// One selectable runner model: its material, boost fire strip and coin-magnet particles.
/// </summary>
public class PlayerCharacter : MonoBehaviour
{
	public Material PlayerMaterial;
	public GameObject boostFireObj;
	public ParticleAtrractor magnetParticleScript;

	public void DisableFireStrip()
	{
		if (boostFireObj != null)
		{
			boostFireObj.SetActive(false);
		}
	}
}
