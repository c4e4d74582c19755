/*
 * Converts hue (degrees), saturation and value to an RGBA Color by picking one of six 60-degree
 * hue sectors.
 */
using UnityEngine;

public class HSVColor : MonoBehaviour
{
	public static Color HSVtoRGB(float h, float s, float v, float a)
	{
		float c = v * s;
		float x = c * (1 - Mathf.Abs((h/60)%2 - 1));
		float m = v - c;
		float r = 0;
		float g = 0;
		float b = 0;
		// E.g. h=30, s=v=1 gives c=1, x=0.5, m=0, so (1, 0.5, 0); hues outside [0,360) match no
		// sector and give gray (m, m, m).
		if(h >= 0 && h < 60)
		{
			r = c;    g = x;    b = 0;
		}
		else if(h >= 60 && h < 120)
		{
			r = x;    g = c;    b = 0;
		}
		else if(h >= 120 && h < 180)
		{
			r = 0;    g = c;    b = x;
		}
		else if(h >= 180 && h < 240)
		{
			r = 0;    g = x;    b = c;
		}
		else if(h >= 240 && h < 300)
		{
			r = x;    g = 0;    b = c;
		}
		else if(h >= 300 && h < 360)
		{
			r = c;    g = 0;    b = x;
		}
		return new Color(r + m, g + m, b + m, a);
	}
}
