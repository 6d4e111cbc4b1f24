/*
 * Checks that the rhythm recorder turns Space presses into chart lines: a quick tap becomes a
 * Single line, and a held press becomes a Long line with its length.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class RhythmRecorderTests : GameTest
    {
        public RhythmRecorderTests() : base(true)
        {
        }

        [Fact]
        public void SpacePressesAreRecordedAndStopWritesTheChart()
        {
            // Deleting first keeps a leftover file from passing the test.
            File.Delete(@"D:\Rhythm.txt");
            Run("gui Start", "wait 0.5", "keydown Space", "keyup Space", "wait 0.5", "keydown Space", "wait 1.5", "keyup Space", "gui Stop");
            Assert.Equal(new[] { "Single 0.515625 0", "Long 1.046875 1.515625" }, File.ReadAllLines(@"D:\Rhythm.txt"));
        }
    }
}
