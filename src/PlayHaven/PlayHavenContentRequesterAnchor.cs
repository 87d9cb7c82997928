using UnityEngine;

namespace PlayHaven {
	/// <summary>
	/// Keeps the <see cref="PlayHaven.PlayHavenContentRequester"/> on this object alive across level loads
	/// and forwards given rewards to <see cref="PlayHavenInitialize"/>.
	/// </summary>
	[RequireComponent(typeof(PlayHavenContentRequester))]
	[AddComponentMenu("PlayHaven/Content Requester Anchor")]
	public class PlayHavenContentRequesterAnchor : MonoBehaviour {
	#region Methods
		
		private void Awake()
		{
			// CheckAlive is called from every lifecycle hook so the requester survives level
			// loads.
			PlayHavenInitialize.CheckAlive( gameObject );
		}
	
		private void OnEnable()
		{
			PlayHavenInitialize.CheckAlive( gameObject );
		}
	
		private void OnLevelWasLoaded( int level )
		{
			PlayHavenInitialize.CheckAlive( gameObject );
		}
	
		void Start()
		{
			PlayHavenInitialize.CheckAlive( gameObject );
		}

		void Update()
		{
			// Also checked each frame, in case the object changes between hooks.
			PlayHavenInitialize.CheckAlive( gameObject );
		}
		
		void OnPlayHavenRewardGiven( Reward reward )
		{
			// Rewards are forwarded to PlayHavenInitialize, which handles them.
			PlayHavenInitialize.OnPlayHavenReward(reward);
		}

	#endregion
	}
}
