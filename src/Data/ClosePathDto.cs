using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClosePathDto
{
    public string closeBtnGUID { get; set; }

    /// <summary>The last point of the outline being drawn, where the path begins.</summary>
    public string beginPointGUID { get; set; }

    /// <summary>The other open end of the outline, where the path ends.</summary>
    public string endPointGUID { get; set; }

    /// <summary>The corners the path turns at between its ends (plan units; none for a straight wall).</summary>
    public List<Vector2> pathPoints = new List<Vector2>();
}
