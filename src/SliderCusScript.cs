/*
 * Sends a synthetic Windows left click at the cursor from CheckSliderSimClick. It acts only when
 * neither the left nor the middle mouse button is held, and it does nothing when the last UI hit
 * is an object without a Button.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class SliderCusScript : MonoBehaviour {

    [DllImport("user32.dll")]
    private static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, System.UIntPtr extraInfo);

    [System.Flags]
    private enum MouseEventFlag : uint
    {
        Move = 0x0001,
        LeftDown = 0x0002,
        LeftUp = 0x0004,
        RightDown = 0x0008,
        RightUp = 0x0010,
        MiddleDown = 0x0020,
        MiddleUp = 0x0040,
        XDown = 0x0080,
        XUp = 0x0100,
        Wheel = 0x0800,
        VirtualDesk = 0x4000,
        Absolute = 0x8000
    }

    public void CheckSliderSimClick()
    {
        if (!Input.GetMouseButton(0) && !Input.GetMouseButton(2))
        {
            if (UICamera.lastHit.transform != null && UICamera.lastHit.transform.GetComponent<Button>() == null)
            {
                return;
            }
            // With no Move or Absolute flag and zero offsets, the down and up events click at the
            // current cursor position.
            mouse_event(MouseEventFlag.LeftDown, 0, 0, 0, System.UIntPtr.Zero);
            mouse_event(MouseEventFlag.LeftUp, 0, 0, 0, System.UIntPtr.Zero);
        }
    }
}
