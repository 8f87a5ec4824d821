using UnityEngine;

// The line drawn through the tiles of a winning slot line, in world positions.
public class HighlightLine : MonoBehaviour
{
    public Vector3[] path;

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void DrawLines()
    {
        SetVisible(path != null && path.Length > 1);
    }
}
