using UnityEngine;

/// <summary>Members of PCController that other scripts use and that its pieces do not declare.</summary>
public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Values of saveStatus (an int): 1 is set when the user asks for a save; Pass is the state
    /// with no save pending, the one the code resets saveStatus to.
    /// </summary>
    public static class SavePopupType
    {
        public const int Pass = 0;
    }
}
