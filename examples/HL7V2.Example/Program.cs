/*
 * Splits a text file into messages using the plug-in's begin and end patterns, then handles each
 * message in turn. For each one it registers every location named on the command line, parses the
 * message text, prints each location's value, applies any "=value" replacements and prints the
 * message. Each end is searched from just after its begin, and the next begin from that end, so
 * messages never overlap.
 */
using PlugInContracts;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace HL7V2.Example
{
    /// <summary>
    /// Does the host program's part: finds each message in a file, reads the given locations,
    /// replaces those given with "=value" and prints the message.
    /// Usage: HL7V2.Example file SEGMENT.field.repetition.component.subcomponent[=value] ...
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string text = File.ReadAllText(args[0]);
            ISearchPattern pattern = new HL7V2();
            // With Multiline, any ^ or $ in the indicators anchors at each line rather than only
            // at the whole text.
            Regex beginPattern = new Regex(pattern.BeginIndicator, RegexOptions.Multiline);
            Regex endPattern = new Regex(pattern.EndIndicator, RegexOptions.Multiline);
            Match begin = beginPattern.Match(text);
            bool first = true;

            while (begin.Success)
            {
                Match end = endPattern.Match(text, begin.Index + begin.Length);
                // A message with no end match runs to the end of the file.
                int stop = end.Success ? end.Index : text.Length;

                if (!first)
                    Console.WriteLine();
                first = false;

                // A fresh report per message keeps locations and parsed state from carrying over
                // between messages.
                IReport report = new HL7V2();
                foreach (string argument in args[1..])
                {
                    // "PID.5.1.2.0=SMITH" yields id "PID.5.1.2.0"; an id with fewer than five dot
                    // parts throws IndexOutOfRangeException.
                    string id = argument.Split('=')[0];
                    string[] parts = id.Split('.');
                    HL7V2Location location = (HL7V2Location)report.CreateLocationInstance();
                    location.id = id;
                    location.segment = parts[0];
                    location.field = parts[1];
                    location.repetition = parts[2];
                    location.component = parts[3];
                    location.subComponent = parts[4];
                    // The indexer overwrites a repeated id instead of throwing.
                    report.Locations[id] = location;
                }

                report.Parse(text.Substring(begin.Index, stop - begin.Index));

                foreach (string argument in args[1..])
                {
                    // Reads run before any modification, so the printed values are the parsed
                    // ones.
                    string id = argument.Split('=')[0];
                    Console.WriteLine("{0}: {1}", id, report.Read(id));
                }

                foreach (string argument in args[1..])
                {
                    int equals = argument.IndexOf('=');
                    if (equals >= 0)
                        report.Modify(value => argument.Substring(equals + 1), argument.Substring(0, equals));
                }

                Console.WriteLine(report.ToString());

                begin = beginPattern.Match(text, stop);
            }
        }
    }
}
