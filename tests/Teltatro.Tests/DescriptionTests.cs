/*
 * Checks the text that each degree-of-freedom info type gives from ToString: the name, a type line
 * and the range, joined by Environment.NewLine. The path type has no range; it ends with its
 * Cyclic line followed by a trailing newline.
 */
using Xunit;

namespace Teltatro.Tests
{
    public class DescriptionTests
    {
        [Fact]
        public void EachDegreeOfFreedomDescribesItsNameTypeAndRange()
        {
            string n = System.Environment.NewLine;
            Assert.Equal("Door" + n + "Type: Translation" + n + "(1/2/3)->(4/5/6)",
                new dDOFInfoTranslation { Name = "Door", P1 = new JdPoint(1, 2, 3), P2 = new JdPoint(4, 5, 6) }.ToString());
            Assert.Equal("Rail" + n + "Type: Path" + n + "Cyclic: True" + n,
                new dDOFInfoPath { Name = "Rail", Cyclic = true }.ToString());
            Assert.Equal("Wheel" + n + "Type: AxisRotation" + n + "0->90",
                new dDOFInfoAxisRotation { Name = "Wheel", from = 0, to = 90 }.ToString());
            Assert.Equal("Arm" + n + "Type: Rotation" + n + "Yaw" + n + "-45->45",
                new dDOFInfoRotation { Name = "Arm", Which = "Yaw", from = -45, to = 45 }.ToString());
        }
    }
}
