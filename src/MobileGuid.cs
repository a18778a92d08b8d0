using UnityEngine;

/// <summary>
/// The phone first-use guide: a few steps (stepState) that ask the user to draw a room, type a
/// size and drop a product; the last step shows OK and then Congratulation. While it runs
/// (IsMobileGuid) the plan taps are simulated at SimlatePoint.
/// </summary>
public class MobileGuid : MonoBehaviour
{
    public static MobileGuid mobileguid;

    /// <summary>True while the guide runs.</summary>
    public static bool IsMobileGuid;

    /// <summary>Current step, counted from 0.</summary>
    public static int stepState;

    /// <summary>Screen point the guide taps for the user.</summary>
    public static Vector2 SimlatePoint;

    /// <summary>One object per step, shown while that step is current.</summary>
    public GameObject[] steps;

    public GameObject OK;

    public GameObject Congratulation;

    void Awake()
    {
        mobileguid = this;
    }

    /// <summary>Moves to the next step: its object is shown and the others hidden.</summary>
    public void nextStep()
    {
        stepState++;
        if (steps == null)
        {
            return;
        }
        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i] != null)
            {
                steps[i].SetActive(i == stepState);
            }
        }
    }
}
