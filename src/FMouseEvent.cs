/*
 * Carries one mouse click as EventArgs: the position X, Y as floats, the pressed button, whether
 * it was a double click, and whole-number screen coordinates; the constructor only copies its six
 * arguments into these public fields.
 */
using System;
using System.Windows.Forms;

namespace Teltatro
{
    /// <summary>
    /// A mouse click in the window, as TeltatroGLWindow.FMouseClicked reports it.
    /// </summary>
    public class FMouseEvent : EventArgs
    {
        public float X;
        public float Y;
        public bool DoubleClick;
        public MouseButtons Button;
        public int ScreenX;
        public int ScreenY;

        public FMouseEvent(float X, float Y, bool DoubleClick, MouseButtons Button, int ScreenX, int ScreenY)
        {
            this.X = X;
            this.Y = Y;
            this.DoubleClick = DoubleClick;
            this.Button = Button;
            this.ScreenX = ScreenX;
            this.ScreenY = ScreenY;
        }
    }
}
