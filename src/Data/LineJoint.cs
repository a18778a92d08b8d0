using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A measuring line from begin to end (wall sizes, distances to furniture bounds); isShow hides
/// the line, showLabel its length label.
/// </summary>
[Serializable]
public class LineJoint
{
    public Vector3 begin;
    public Vector3 end;
    public bool isShow = true;
    public bool showLabel = true;

    public LineJoint()
    {
    }

    public LineJoint(Vector3 begin, Vector3 end, bool isShow = true)
    {
        this.begin = begin;
        this.end = end;
        this.isShow = isShow;
    }

    /// <summary>Takes over another line's values, so holders of this object see them.</summary>
    public void setValue(LineJoint other)
    {
        if (other == null)
        {
            return;
        }
        this.begin = other.begin;
        this.end = other.end;
        this.isShow = other.isShow;
        this.showLabel = other.showLabel;
    }
}
