/// <summary>iPad form of ChangeMatPageCtl (ChangeMatPadPanel's material lists).</summary>
public class ChangeMatPadPageCtl : ChangeMatPageCtl
{
    /// <summary>Empties the list and forgets its state.</summary>
    public void CloseResetPageCtl()
    {
        CloseRestPageCtl();
    }
}
