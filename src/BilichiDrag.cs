using UnityEngine;

/// <summary>A drag point of the 2D scale ruler (比例尺); InputNumberPanel puts it where a typed length ends.</summary>
public class BilichiDrag : MonoBehaviour
{
    /// <summary>Moves the point to a world position (x, y), keeping its depth.</summary>
    public void SetPosWithInput(Vector2 worldPos)
    {
        transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
    }
}
