using UnityEngine;
using UnityEngine.UI;

public class PixelBarGUI : MonoBehaviour
{
	Sprite barSprite;
	public Texture2D barTexture;
	public Color barColor = Color.cyan;
	Image uiImage;
	public int pixelBars;
	public int litBars;
	int offset;
	Vector2 pixelSize;
	public float barValue;
	// Use this for initialization
	void Start () {
		uiImage = GetComponent<Image>();
		
		//Calc pixelSize
		pixelSize = new Vector2(uiImage.rectTransform.rect.width, uiImage.rectTransform.rect.height);
		// Number of square cells that fit the bar; e.g. a 200 by 20 rect gives 10.
		pixelBars = (int)(uiImage.rectTransform.rect.width / pixelSize.y);
		
		//Create texture of necessary size
		barTexture = new Texture2D((int)pixelSize.y*pixelBars, (int)pixelSize.y, TextureFormat.ARGB32, false);
		barTexture.wrapMode = TextureWrapMode.Clamp;
		// Point filtering and clamping keep the bar edges hard at any scale.
		barTexture.filterMode = FilterMode.Point;
		//Fill texture with the bar color
		 
		 for(int x = 0; x < barTexture.width; x++)
		 {
			 for(int y = 0; y < barTexture.height; y++)
			 {
				 barTexture.SetPixel(x, y, barColor);
			 }
		 }
		
		//Apply texture
		barTexture.Apply();
		barSprite = Sprite.Create(barTexture, new Rect(0, 0, barTexture.width, barTexture.height), uiImage.rectTransform.pivot, 1.0f);
		uiImage.sprite = barSprite;
		
		// Fill mode lets barValue (0 to 1) crop the sprite horizontally instead of rescaling it.
		uiImage.type = Image.Type.Filled;
		uiImage.fillMethod = Image.FillMethod.Horizontal;
	}
	
	// Update is called once per frame
	void Update () {
		// Applied every frame so external writes to barValue show immediately.
		uiImage.fillAmount = barValue;
	}
}
