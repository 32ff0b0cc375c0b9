using UnityEngine;

/// <summary>
/// Size and placement of a RectTransform by its width, height and top-left corner.
/// </summary>
public static class RectTransformExtensions
{
    public static void SetDefaultScale(this RectTransform self)
    {
        self.localScale = Vector3.one;
    }

    public static float GetWidth(this RectTransform self)
    {
        return self.rect.width;
    }

    public static float GetHeight(this RectTransform self)
    {
        return self.rect.height;
    }

    public static void SetWidth(this RectTransform self, float width)
    {
        self.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
    }

    public static void SetHeight(this RectTransform self, float height)
    {
        self.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public static Vector2 GetSize(this RectTransform self)
    {
        return self.rect.size;
    }

    public static void SetSize(this RectTransform self, Vector2 size)
    {
        self.SetWidth(size.x);
        self.SetHeight(size.y);
    }

    /// <summary>
    /// Moves the rectangle so its top-left corner is at the position, in the parent's space.
    /// </summary>
    public static void SetLeftTopPosition(this RectTransform self, Vector2 position)
    {
        var rect = self.rect;
        self.localPosition = new Vector3(position.x + self.pivot.x * rect.width, position.y - (1f - self.pivot.y) * rect.height, self.localPosition.z);
    }
}
