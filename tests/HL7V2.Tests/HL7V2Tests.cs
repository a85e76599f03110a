/*
 * xUnit tests that build an HL7V2 report the way the host does, parse a small message, and check
 * reads, modifications and escaping. Together they cover delimiter handling, MSH field numbering,
 * out-of-range and unknown locations, and a message that declares its own encoding characters.
 */
using System;
using Xunit;

namespace HL7V2.Tests
{
    public class HL7V2Tests
    {
        /// <summary>
        /// Segments are separated by carriage returns, and "\\F\\" inside the first OBX value is an
        /// escaped field separator.
        /// </summary>
        private const string Message =
            "MSH|^~\\&|SENDAPP|SENDFAC\r" +
            "PID|1||123~456||DOE^JOHN^Q\r" +
            "OBX|1|ST|GLU||7 mg\\F\\dl\r" +
            "OBX|2|ST|NA||140";

        // Registers each location as the host does, keyed by "SEGMENT.field.repetition.component.subcomponent"
        private static HL7V2 Report(string message, params string[] locations)
        {
            HL7V2 report = new HL7V2();
            foreach (string id in locations)
            {
                string[] parts = id.Split('.');
                HL7V2Location location = (HL7V2Location)report.CreateLocationInstance();
                location.id = id;
                location.segment = parts[0];
                location.field = parts[1];
                location.repetition = parts[2];
                location.component = parts[3];
                location.subComponent = parts[4];
                report.Locations[id] = location;
            }
            report.Parse(message);
            return report;
        }

        [Fact]
        public void ReadsAComponentOfPid5()
        {
            Assert.Equal("JOHN", Report(Message, "PID.5.1.2.0").Read("PID.5.1.2.0"));
        }

        [Fact]
        public void ReadsAnMshFieldCountingTheFieldSeparatorAsMsh1()
        {
            Assert.Equal("SENDAPP", Report(Message, "MSH.3.0.0.0").Read("MSH.3.0.0.0"));
        }

        [Fact]
        public void ReadsOnAGivenLineWithAnObxValueDeEscaped()
        {
            // Segment index 2 (zero-based) is the first OBX, and its \F\ reads back as '|'.
            Assert.Equal("7 mg|dl", Report(Message, "OBX.5.0.0.0").Read("OBX.5.0.0.0", 2));
        }

        [Fact]
        public void ModifiesEveryObx5AndEscapesTheNewValue()
        {
            HL7V2 report = Report(Message, "OBX.5.0.0.0");

            // The change reaches both OBX segments, and the added '^' is written as \S\.
            report.Modify(value => value + "^x", "OBX.5.0.0.0");

            // ToString joins the segments with Environment.NewLine instead of the original
            // carriage returns.
            Assert.Equal(string.Join(Environment.NewLine,
                "MSH|^~\\&|SENDAPP|SENDFAC",
                "PID|1||123~456||DOE^JOHN^Q",
                "OBX|1|ST|GLU||7 mg\\F\\dl\\S\\x",
                "OBX|2|ST|NA||140\\S\\x"), report.ToString());
        }

        [Fact]
        public void EscapesEachDelimiter()
        {
            // The order is field separator F, then the encoding characters in turn: component S,
            // repetition R, escape E, subcomponent T.
            Assert.Equal("a\\F\\b\\S\\c\\R\\d\\T\\e\\E\\f",
                HL7V2.EscapeCode('|', "^~\\&", "a|b^c~d&e\\f"));
        }

        [Fact]
        public void AZeroLevelReadsTheWholeFieldRepetitionsIncluded()
        {
            // Repetition 0 returns the whole field, even though the component is 1.
            Assert.Equal("123~456", Report(Message, "PID.3.0.1.0").Read("PID.3.0.1.0"));
        }

        [Theory]
        [InlineData("PID.9.0.0.0")]
        [InlineData("PID.3.3.0.0")]
        [InlineData("PID.5.1.4.0")]
        public void PastTheEndReadsEmptyAndModifyLeavesTheLine(string id)
        {
            HL7V2 report = Report(Message, id);

            Assert.Equal("", report.Read(id));
            report.Modify(value => "NEW", id);
            // HL7V2Object[1] is the PID segment.
            Assert.Equal("PID|1||123~456||DOE^JOHN^Q", report.HL7V2Object[1]);
        }

        [Fact]
        public void AnUnknownLocationIdReadsEmpty()
        {
            // Only "PID.5.1.2.0" is registered, so the other id has no location.
            Assert.Equal("", Report(Message, "PID.5.1.2.0").Read("PID.5.1.1.0"));
        }

        [Fact]
        public void UsesTheMessagesOwnEncodingCharacters()
        {
            // MSH.2 "$%\\#" makes '$' the component, '%' the repetition, '\' the escape and '#'
            // the subcomponent separator. Repetition 2 of PID.3 is "22$$$B", which gives "22", and
            // subcomponent 1 of "JO#X" is "JO".
            HL7V2 report = Report("MSH|$%\\#|OTHERAPP\rPID|1||11$$$A%22$$$B||SMITH$JO#X",
                "PID.5.1.2.1", "PID.3.2.1.0", "PID.5.1.1.0");

            Assert.Equal("SMITH", report.Read("PID.5.1.1.0"));
            Assert.Equal("22", report.Read("PID.3.2.1.0"));
            Assert.Equal("JO", report.Read("PID.5.1.2.1"));
            report.Modify(value => "ANN", "PID.5.1.2.1");
            // Only the one subcomponent changes, and the other delimiters stay as they were.
            Assert.Equal("PID|1||11$$$A%22$$$B||SMITH$ANN#X", report.HL7V2Object[1]);
        }

        [Fact]
        public void DeEscapeCodeGivesBackWhatEscapeCodeWasGiven()
        {
            // A literal "\\T\\", a tab, a newline and a carriage return must all survive the round
            // trip.
            string text = "a|b^c~d\\T\\e&f\tg\nh\ri";

            Assert.Equal(text, HL7V2.DeEscapeCode('|', "^~\\&", HL7V2.EscapeCode('|', "^~\\&", text)));
            // The escaped escape character decodes to a plain '\', so the "F\" after it stays
            // literal text.
            Assert.Equal("\\F\\", HL7V2.DeEscapeCode('|', "^~\\&", "\\E\\F\\"));
        }
    }
}
