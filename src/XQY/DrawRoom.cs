namespace XQY
{
    /// <summary>
    /// The same drawing state as DORBERIX.DrawRoom (InputNumberPanel reads the last point of the
    /// outline being drawn under this name).
    /// </summary>
    public static class DrawRoom
    {
        public static AthenaPoint lastPoint
        {
            get { return DORBERIX.DrawRoom.lastPoint; }
        }
    }
}
