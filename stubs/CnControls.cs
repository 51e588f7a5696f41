// Stand-in for the CnControls joystick asset: named input axes, and an on-screen joystick that the
// example drags. A locked axis stays 0, and a hidden joystick sets nothing.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public enum ControlMovementDirection
    {
        AllAxes,
        Horizontal,
        Vertical
    }

    public static class CnInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        // 0 for an axis nobody set.
        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }

        internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.AllAxes;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        // Holds the stick at x, y in [-1, 1]; 0, 0 lets it go.
        public void Drag(float x, float y)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            CnInputManager.SetAxis(HorizontalAxisName, JoystickMoveAxis == ControlMovementDirection.Vertical ? 0 : x);
            CnInputManager.SetAxis(VerticalAxisName, JoystickMoveAxis == ControlMovementDirection.Horizontal ? 0 : y);
        }

        // A hidden stick is let go.
        void OnDisable()
        {
            CnInputManager.SetAxis(HorizontalAxisName, 0);
            CnInputManager.SetAxis(VerticalAxisName, 0);
        }
    }
}
