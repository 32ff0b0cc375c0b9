/*
 * Converts between Unity Rect and RectData and picks reference texture sizes.
 */
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

public static class DataUtilities
{
	public static Rect CreateRectFromData(this RectData data)
	{
		// A null source yields an empty Rect rather than an exception.
		if (data == null)
		{
			return new Rect();
		}
		return new Rect((float)data.X, (float)data.Y, (float)data.W, (float)data.H);
	}

	public static RectData CreateDataRectFromRect(Rect rect)
	{
		// The casts truncate toward zero: x 3.9 becomes 3 and y -2.7 becomes -2.
		return new RectData
		{
			X = (int)rect.x,
			Y = (int)rect.y,
			W = (int)rect.width,
			H = (int)rect.height
		};
	}

	public static RectData CloneRectData(RectData pRectData)
	{
		if (pRectData == null)
		{
			return new RectData();
		}
		return new RectData
		{
			X = pRectData.X,
			Y = pRectData.Y,
			W = pRectData.W,
			H = pRectData.H
		};
	}

	public static Vector2 GetTextureSize(TextureSizeType eSizeType)
	{
		// Saga and SplashScreen have their own reference sizes; any other type uses the standard
		// one.
		switch (eSizeType)
		{
		case TextureSizeType.Saga:
			return Constants.kTextureSizeReferenceTall;
		case TextureSizeType.SplashScreen:
			return Constants.kTextureDoubleSizeReference;
		default:
			return Constants.kTextureSizeReference;
		}
	}
}
