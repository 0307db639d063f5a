/*
 * Draws a progress bar by cropping its sprite's texture from the left to the filled fraction.
 */
using UnityEngine;

public class CutFoodCharge : Singleton<CutFoodCharge>
{
	public SpriteRenderer sr;

	void Start()
	{
		SetValue (0, 1);
	}

	void Update()
	{

	}

	/// <summary>
	/// Width is tex.width*cur/max clamped to [1, tex.width]; e.g. 256 px at 0.5 of 2 gives 64, and
	/// the (0,0.5) pivot keeps the left edge fixed.
	/// </summary>
	public void SetValue(float curVal,float maxVal)
	{
		Texture2D tex=sr.sprite.texture;
		float texHeight=tex.height;
		float texWidth = tex.width*(curVal/maxVal);
		texWidth=texWidth<=0?1:texWidth;
		texWidth=texWidth>=tex.width?tex.width:texWidth;
		Sprite sp=Sprite.Create(tex,new Rect(0,0,texWidth,texHeight),new Vector2(0,0.5f));
		sr.sprite=sp;
	}
}
