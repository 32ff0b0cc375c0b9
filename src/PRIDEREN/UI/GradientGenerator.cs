/*
 * Fills a new texture with colors sampled from a Gradient, with the sample position running from 0
 * to 1 along the chosen axis.
 */
using UnityEngine;

namespace PRIDEREN.UI
{
	/// <summary>
	/// Bakes a gradient into a texture, sampled along the orientation asked.
	/// </summary>
	public static class GradientGenerator
	{
		public enum Orientation
		{
			Left_To_Right,
			Right_To_Left,
			Bottom_To_Top,
			Top_To_Bottom
		}

		public static Texture2D GenerateGradient(Gradient gradient, int width, int height, Orientation orientation)
		{
			var texture = new Texture2D(width, height);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					float t;
					switch (orientation)
					{
						case Orientation.Right_To_Left: t = 1f - Ratio(x, width); break;
						case Orientation.Bottom_To_Top: t = Ratio(y, height); break;
						case Orientation.Top_To_Bottom: t = 1f - Ratio(y, height); break;
						default: t = Ratio(x, width); break;
					}
					texture.SetPixel(x, y, gradient.Evaluate(t));
				}
			}
			// Apply pushes the SetPixel changes to the GPU copy of the texture.
			texture.Apply();
			return texture;
		}

		private static float Ratio(int i, int count)
		{
			// A width of 5 maps x values 0 to 4 onto 0, 0.25, 0.5, 0.75 and 1; a count of 1 gives
			// 0 instead of dividing by zero.
			return count > 1 ? (float)i / (count - 1) : 0f;
		}
	}
}
