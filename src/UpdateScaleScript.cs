/*
 * Resizes the object along one axis to a given size plus twice the border. For x, it also moves a
 * right border sprite to just past the object's new right end.
 */
using UnityEngine;

public class UpdateScaleScript : MonoBehaviour 
{
	public Vector3 orignalScale;
	public Vector3 boarders;
	
    public GameObject RightBorderSprite;
	
	public void UpdateXScale(float scaleVal)
	{
		// For example, scaleVal 100 with boarders.x 4 gives an x scale of 108.
		gameObject.transform.localScale = new Vector3(scaleVal + boarders.x * 2,
													  gameObject.transform.localScale.y,
													  gameObject.transform.localScale.z);
	
        if (RightBorderSprite != null)
        {
            // The x position is this object's local x, plus its whole x scale, plus half the
            // border sprite's x scale: with x 10, scale 108 and border scale 8, the sprite sits at
            // 122. The sum treats the scale as a width measured from the object's position.
            RightBorderSprite.gameObject.transform.localPosition = 
                new Vector3(gameObject.transform.localPosition.x + gameObject.transform.localScale.x + RightBorderSprite.gameObject.transform.localScale.x / 2, 
                            gameObject.transform.localPosition.y,
                            gameObject.transform.localPosition.z);
        }
    }
	
	public void UpdateYScale(float scaleVal)
	{
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x,
													  scaleVal + boarders.x * 2,
													  gameObject.transform.localScale.z);
												
	}
	
	public void UpdateZScale(float scaleVal)
	{
		gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x,
													  gameObject.transform.localScale.y,
													  scaleVal + boarders.x * 2);
	}
}
