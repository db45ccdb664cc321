using System.Collections.Generic;

namespace Teltatro
{
    /// <summary>
    /// Colours along one axis: Colors[i] at Steps[i] (ascending), linear in between, the end colours beyond;
    /// GetColor(t) takes t as the fraction 0..1 of the way from the first step to the last.
    /// </summary>
    public class ColorSpace1D
    {
        private List<float> Steps;
        private List<JColor> Colors;

        public ColorSpace1D(List<float> Steps, List<JColor> Colors)
        {
            this.Steps = Steps;
            this.Colors = Colors;
        }

        public JColor GetColor(float t)
        {
            t = Steps[0] + t * (Steps[Steps.Count - 1] - Steps[0]);
            if (t <= Steps[0]) return Colors[0];
            for (int i = 1; i < Steps.Count; i++)
            {
                if (t <= Steps[i])
                {
                    float f = (t - Steps[i - 1]) / (Steps[i] - Steps[i - 1]);
                    JColor C0 = Colors[i - 1], C1 = Colors[i];
                    return new JColor(C0.Red + f * (C1.Red - C0.Red), C0.Green + f * (C1.Green - C0.Green),
                                      C0.Blue + f * (C1.Blue - C0.Blue), C0.Alpha + f * (C1.Alpha - C0.Alpha));
                }
            }
            return Colors[Colors.Count - 1];
        }
    }
}
