/*
 * Groups a guid, 2D point, length, opening type and GameObject for one door, window or hole.
 */
using UnityEngine;
public class CreateDoorWinDto
{
    public string guid { get; set; }
    public Vector2 point { get; set; }
    public float length { get; set; }
    public GameObject doorWinGObj;
    /// <summary>
    /// 门，窗，小空洞，大空洞,
    /// </summary>
    public CAD_DoorWinHoleType type { get; set; }
}
