/*
 * Fills one leaderboard row's rank, name, avatar and score labels from an lbScore.
 */
using UnityEngine;

public class LeaderboardScore : MonoBehaviour
{
	public UILabel labIndex;
    public UITexture texImage;
    public UILabel labName;
	public UILabel labScore;

	public void Initialize(int index, lbScore friend)
    {
        labIndex.text = index.ToString();
		labName.text = friend.Name;
        texImage.mainTexture = friend.Image;
        // A null image converts to false, which hides the empty texture.
        texImage.enabled = texImage.mainTexture;
		labScore.text = string.Format("{0}{1}", friend.Score, Localization.Localize("Unit-M"));
	}
}
