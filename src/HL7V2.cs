/*
 * Holds an HL7 version 2 message as a list of segment lines, and reads or rewrites single values
 * addressed by segment, field, repetition, component and subcomponent. Parse splits the text into
 * lines and takes the field separator and the four encoding characters from the MSH header. These
 * instance fields then drive every later split and join. Read and Modify look up a named
 * HL7V2Location in Locations and pick segment lines whose text starts with its segment name. They
 * pass its parsed numbers to getValue or putValue, which narrow a line level by level; putValue
 * then rebuilds the line outward. OBX and NTE values are de-escaped on indexed reads and escaped
 * before writes.
 */
using PlugInContracts;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace HL7V2
{
    public class HL7V2 : IReport, ISearchPattern
    {
        #region Member variables

        /// <summary>
        /// One entry per non-empty line of the last parsed input, in input order; Read(string, int)
        /// and Modify address segments by their position here.
        /// </summary>
        private List<String> _HL7V2Object;
        /// <summary>
        /// Regex pattern strings exposed through the indicator properties; "(?m)" turns on
        /// multiline mode so "^MSH" matches at the start of any line.
        /// </summary>
        private string _beginIndicator = @"(?m)^MSH";
        private string _endIndicator = @"^$";

        /// <summary>
        /// Default delimiters, used until Parse reads them from the message header; putValue,
        /// getValue and the escape calls all take them from these fields.
        /// </summary>
        private char _fieldSeparator = '|';
        private string _hl7Delimiters = @"^~\&";
        private char _componentSeparator = '^';
        private char _repetitionSeparator = '~';
        private char _escapeCharacter = '\\';
        private char _subcomponentSeparator = '&';

        #endregion

        #region Public properties

        public string BeginIndicator { get { return _beginIndicator; } set { _beginIndicator = value; } }
        public string EndIndicator { get { return _endIndicator; } set { _endIndicator = value; } }
                
        public String ObjectId { get; set; }
        public List<String> HL7V2Object { get { return _HL7V2Object; } }

        /// <summary>
        /// Keyed by location id; Read and Modify cast each value to HL7V2Location, so an entry of
        /// any other ILocation type throws InvalidCastException when it is looked up.
        /// </summary>
        public Dictionary<string, ILocation> Locations { get; set; }

        /// <summary>
        /// The original unmodified version of the report as was passed to Parse
        /// </summary>
        public string OriginalString { get; private set; }

        
        public List<object> Results { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an empty HL7V2 object
        /// </summary>
        public HL7V2()
        {
            _HL7V2Object = new List<string>();
            Locations = new Dictionary<string, ILocation>();
        }

        /// <summary>
        /// Constructs a HL7V2 object and parses the report into an object
        /// </summary>
        /// <param name="report">the full HL7V2 string report</param>
        public HL7V2(string report)
        {
            _HL7V2Object = new List<string>();
            Locations = new Dictionary<string, ILocation>();

            Parse(report);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a location instance for this type of report
        /// 
        /// This method is necessary because the different report types
        /// could have different fields in their location object
        /// </summary>
        /// <returns>a Location object for this report type</returns>
        public ILocation CreateLocationInstance()
        {
            // Instances from here are the type Read and Modify expect to find in Locations.
            return new HL7V2Location();
        }

        /// <summary>
        /// Holds the location last looked up by Read(string) or Modify, and both overwrite it;
        /// Read(string, int) uses a local instead, so calling it inside Modify's loop leaves this
        /// field unchanged.
        /// </summary>
        private HL7V2Location _hl7v2location;        

        /// <summary>
        /// Parse a HL7V2 message string into an object
        /// </summary>
        /// <param name="input"></param>  
        public void Parse(string input)
        {
            if (_HL7V2Object != null)
            {
                _HL7V2Object.Clear();
            }

            OriginalString = input;
            // Splitting on CR and LF separately with RemoveEmptyEntries keeps a CRLF pair from
            // leaving a blank entry, so blank lines are dropped and segment indices count only
            // non-empty lines.
            _HL7V2Object.AddRange(input.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
          
            // Assumes the text begins with the three-letter MSH segment name, so the fourth
            // character is the field separator; input shorter than four characters throws
            // IndexOutOfRangeException.
            _fieldSeparator = input[3];

            // For input of seven characters or fewer the four encoding characters are not read, so
            // they keep the values from the defaults or from an earlier Parse call.
            if (input.Length > 7)
            {
                // The four characters after the field separator are read as component, repetition,
                // escape and subcomponent delimiters in that order, and both the escape routines
                // and getValue and putValue use them.
                _hl7Delimiters = input.Substring(4,4);
                _componentSeparator = _hl7Delimiters[0];
                _repetitionSeparator = _hl7Delimiters[1];
                _escapeCharacter = _hl7Delimiters[2];
                _subcomponentSeparator = _hl7Delimiters[3];
            }
        }

        /// <summary>
        /// Reads a value at the specified location in the report object
        /// </summary>
        /// <param name="locationId">location id</param>
        public string Read(string locationId)
        {
            string value = string.Empty;

            // An unknown location id yields an empty string rather than an exception.
            if (Locations.ContainsKey(locationId))
            {
                _hl7v2location = (HL7V2Location)Locations[locationId];

                // Every matching segment is read and each result overwrites the last, so with
                // several OBX lines the value from the final one is returned; this overload does
                // not de-escape.
                foreach (string element in _HL7V2Object)
                {
                    if(element.StartsWith(_hl7v2location.segment))
                    {
                        // The location numbers are parsed on each call, so a non-numeric or null
                        // entry throws here, and only for a segment that matched.
                        value = getValue(element, int.Parse(_hl7v2location.field) , int.Parse(_hl7v2location.repetition), int.Parse(_hl7v2location.component), int.Parse(_hl7v2location.subComponent));
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Gets the value in the targeted data element
        /// </summary>
        /// <param name="locationId">Targeted location id</param>
        /// <param name="index">index of repeated patterns</param>
        public string Read(string locationId, int index)
        {
            string value = string.Empty;

            if (Locations.ContainsKey(locationId))
            {
                HL7V2Location targetLocation = (HL7V2Location)Locations[locationId];

                // The index is a position in _HL7V2Object, so one past the end throws
                // ArgumentOutOfRangeException; a line at that index with another segment name
                // gives an empty string.
                if (_HL7V2Object[index].StartsWith(targetLocation.segment))
                {
                    value = getValue(_HL7V2Object[index], int.Parse(targetLocation.field), int.Parse(targetLocation.repetition), int.Parse(targetLocation.component), int.Parse(targetLocation.subComponent));

                    // Only OBX and NTE values are turned back from escape sequences, matching the
                    // escaping Modify applies to those two segments.
                    if (targetLocation.segment == "OBX" || targetLocation.segment == "NTE")
                        value = DeEscapeCode(_fieldSeparator, _hl7Delimiters, value);
                }
            }

            return value;
        }

        /// <summary>
        /// Writes the value to the specified location in the report object
        /// </summary>
        /// <param name="locationId">location id</param> 
        /// <param name="value">value to write</param>
        public void Write(string locationId, string value)
        {
            // Values can only be changed through Modify.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Processes the input and performs all registered locations
        /// </summary>
        /// <param name="input">input to process</param>
        public void Process(string input)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Modifies the HL7V2 at the specified location by passing the current value to a user
        /// defined method for processing
        /// </summary>
        /// <param name="func">a function that processes the existing value based on the requirements of the caller</param>
        /// <param name="location">the location within the HL7V2 to perform the replacement</param>
        public void Modify(Func<string, string> func, string location)
        {
            if (Locations.ContainsKey(location))
            {
                _hl7v2location = (HL7V2Location)Locations[location];

                // Every segment line whose text starts with the location's segment name is
                // rewritten, not just the first.
                for (int hl7v2Counter = 0; hl7v2Counter < _HL7V2Object.Count; hl7v2Counter++)
                {
                    if (_HL7V2Object[hl7v2Counter].StartsWith(_hl7v2location.segment))
                    {
                        // The current value is looked up by the location's id property, so it is
                        // found only when that id matches the key the location is stored under in
                        // Locations; otherwise func receives an empty string.
                        string valueToChange = func(Read(_hl7v2location.id, hl7v2Counter));

                        // Escaping turns separators inside the new value into escape sequences so
                        // they cannot split the segment; values for other segments go in as given,
                        // and any delimiter in them becomes structure.
                        if (_hl7v2location.segment == "OBX" || _hl7v2location.segment == "NTE")
                            valueToChange = EscapeCode(_fieldSeparator, _hl7Delimiters, valueToChange);

                        // putValue returns the line unchanged when the addressed field,
                        // repetition, component or subcomponent does not already exist.
                        _HL7V2Object[hl7v2Counter] = putValue(valueToChange, _HL7V2Object[hl7v2Counter],
                            int.Parse(_hl7v2location.field),
                            int.Parse(_hl7v2location.repetition),
                            int.Parse(_hl7v2location.component),
                            int.Parse(_hl7v2location.subComponent));

                    }
                }
            }
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Returns a string representation of the the report object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            for (int counter = 0; counter < _HL7V2Object.Count; counter++)
            {
                result.Append(_HL7V2Object[counter]);

                //don't want an extra new line added to the string that would appear for different results
                if (counter != _HL7V2Object.Count - 1)
                {
                    // Lines are rejoined with Environment.NewLine, so the output may use a
                    // different line ending than the input did.
                    result.Append(Environment.NewLine);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Gets a value from a HL7 V2 message
        /// </summary>
        /// <param name="reportLine">HL7V2 string segment</param>
        /// <param name="field">field number</param>
        /// <param name="repetition">repetition number if repeating field</param>
        /// <param name="component">component number</param>
        /// <param name="subComponent">subcomponent number</param>
        /// <returns>String value</returns>
        private string getValue(string reportLine, int field, int repetition, int component, int subComponent)
        {
            string valueReadFromArray = string.Empty;

            // For "PID|1||123^^^A~456", field 3 gives "123^^^A~456", repetition 2 gives "456", and
            // component 1 gives "456"; a field of 0 gives an empty string.
            if (field != 0)
                valueReadFromArray = getField(_fieldSeparator, reportLine, field);

            if (repetition != 0 && field != 0)
                valueReadFromArray = getRepetition(_repetitionSeparator, valueReadFromArray, repetition);

            // A level is applied only when every level above it is non-zero, so field 3,
            // repetition 0 and component 2 returns the whole field.
            if (component != 0 && repetition != 0 && field != 0)
                valueReadFromArray = getComponent(_componentSeparator, valueReadFromArray, component);

            if (subComponent != 0 && component != 0 && repetition != 0 && field != 0)
                valueReadFromArray = getSubComponent(_subcomponentSeparator, valueReadFromArray, subComponent);

            return valueReadFromArray;
        }

        private string getField(char fieldSeparator, string segment, int field )
        {
            string returnValue = string.Empty;
            string[] fieldParts = segment.Split(fieldSeparator);

            int correctedFieldIndex = field;

            // In MSH the separator itself counts as field 1, so fields shift down by one: in
            // "MSH|^~\&|APP", field 2 is index 1, "^~\&", while field 1 gives "MSH".
            if (fieldParts[0] == "MSH")
            {
                correctedFieldIndex = field - 1;
            }

            // A field past the end of the segment reads as empty instead of throwing.
            if (fieldParts.Length > correctedFieldIndex)
                returnValue = fieldParts[correctedFieldIndex];

            return returnValue;
        }

        private string getRepetition(char repetitionSeparator, string field, int repetition)
        {
            string returnValue = string.Empty;
            string[] repetitionParts = field.Split(repetitionSeparator);

            // Repetitions, components and subcomponents are numbered from 1, so the array index is
            // one less; a missing one reads as empty.
            if (repetitionParts.Length > repetition - 1)
                returnValue = repetitionParts[repetition - 1];

            return returnValue;
        }

        private string getComponent(char componentSeparator, string repetition, int component)
        {
            string returnValue = string.Empty;
            string[] componentParts = repetition.Split(componentSeparator);

            if (componentParts.Length > component-1)
                returnValue = componentParts[component-1];

            return returnValue;
        }

        private string getSubComponent(char subComponentSeparator, string component, int subComponent)
        {
            string returnValue = string.Empty;
            string[] subComponentParts = component.Split(subComponentSeparator);

            if (subComponentParts.Length > subComponent-1)
                returnValue = subComponentParts[subComponent-1];

            return returnValue;
        }

        private string putValue(string value, string reportLine, int field, int repetition, int component, int subComponent)
        {
            string returnValue = reportLine;

            string[] fieldParts = null;
            string[] repetitionParts = null;
            string[] componentParts = null;
            string[] subComponentParts = null;

            // Holds the text being split at the current level, narrowed from the whole line to the
            // field, repetition and component as the walk goes deeper.
            string repetitionSubject = reportLine;

            //correct for 'leading' | in the MSH fragment
            if (reportLine.StartsWith("MSH"))
                field--;

            //field
            if (field != 0)
                fieldParts = getParts(_fieldSeparator, repetitionSubject);

            // A field of 0, which includes MSH field 1 after the shift, or a field past the end of
            // the line leaves the line unchanged; nothing is padded or appended.
            if (fieldParts == null || fieldParts.Length <= field)
                return returnValue;
            

            // When the field is the deepest level given, the new value replaces the whole field,
            // repetitions and components included.
            if (subComponent == 0 && component == 0  && repetition == 0 && field != 0)
            {
                //replace field only
                fieldParts[field] = value;

                StringBuilder rebuiltLine = new StringBuilder();
                for (int fieldCounter = 0; fieldCounter < fieldParts.Length; fieldCounter++)
                {
                    rebuiltLine.Append(fieldParts[fieldCounter]);

                    if (fieldCounter != fieldParts.Length - 1)
                    {
                        rebuiltLine.Append(_fieldSeparator);
                    }
                }

                returnValue = rebuiltLine.ToString();

            }
            else if(fieldParts.Length > field)
            {
                // Otherwise the walk continues into the selected field's text.
                repetitionSubject = fieldParts[field];
            }
            else {
                return reportLine;
            }

            //repetition
            if (repetition != 0  && field != 0)
                repetitionParts = getParts(_repetitionSeparator, repetitionSubject);

            // A zero repetition ends the walk here, returning the line rebuilt by a field-only
            // write, or the original line when a deeper level was given with no repetition.
            if (repetitionParts == null ||  repetitionParts.Length <= repetition - 1)
                return returnValue;

            // For "A~B~C", replacing repetition 2 with "X" gives "A~X~C", which is then put back
            // as the field and the line is rejoined.
            if (subComponent == 0 && component == 0 && repetition != 0 && field != 0)
            {
                //replace repetition only
                repetitionParts[repetition - 1] = value;

                StringBuilder rebuiltRepetition = new StringBuilder();
                for (int repetitionCounter = 0; repetitionCounter < repetitionParts.Length; repetitionCounter++)
                {
                    rebuiltRepetition.Append(repetitionParts[repetitionCounter]);

                    if (repetitionCounter != repetitionParts.Length - 1)
                    {
                        rebuiltRepetition.Append(_repetitionSeparator);
                    }
                }

                //re-assemble the rest of the fields
                fieldParts[field] = rebuiltRepetition.ToString();

                StringBuilder rebuiltLine = new StringBuilder();
                for (int fieldCounter = 0; fieldCounter < fieldParts.Length; fieldCounter++)
                {
                    rebuiltLine.Append(fieldParts[fieldCounter]);

                    if (fieldCounter != fieldParts.Length - 1)
                    {
                        rebuiltLine.Append(_fieldSeparator);
                    }
                }

                returnValue = rebuiltLine.ToString();
            }
            else if (repetitionParts.Length > repetition -1)
            {
                // The selected repetition becomes the text to split into components.
                repetitionSubject = repetitionParts[repetition - 1];
            }
            else
            {
                return reportLine;
            }

            //component
            if (component != 0 && repetition != 0 && field != 0)
            {                
                componentParts = getParts(_componentSeparator, repetitionSubject);
            }
            
           // A zero component, or a component number past the existing ones, returns returnValue,
           // which by now is either the rewritten line or the original.
           if (componentParts == null || componentParts.Length <= component - 1)
                return returnValue;

           // Each replacement is rejoined one level at a time up to the whole line, since the
           // field, repetition and component arrays are separate copies of the text.
           if (subComponent == 0 && component != 0 && repetition != 0 && field != 0)
           {
               //replace component only
               componentParts[component - 1] = value;

               StringBuilder rebuiltComponent = new StringBuilder();
               for (int componentCounter = 0; componentCounter < componentParts.Length; componentCounter++)
               {
                   rebuiltComponent.Append(componentParts[componentCounter]);

                   if (componentCounter != componentParts.Length - 1)
                   {
                       rebuiltComponent.Append(_componentSeparator);
                   }
               }

               //re-assemble repetition

               repetitionParts[repetition-1] = rebuiltComponent.ToString();

               StringBuilder rebuiltRepetition = new StringBuilder();
               for (int repetitionCounter = 0; repetitionCounter < repetitionParts.Length; repetitionCounter++)
               {
                   rebuiltRepetition.Append(repetitionParts[repetitionCounter]);

                   if (repetitionCounter != repetitionParts.Length - 1)
                   {
                       rebuiltRepetition.Append(_repetitionSeparator);
                   }
               }

               //re-assemble the rest of the fields
               fieldParts[field] = rebuiltRepetition.ToString();

               StringBuilder rebuiltLine = new StringBuilder();
               for (int fieldCounter = 0; fieldCounter < fieldParts.Length; fieldCounter++)
               {
                   rebuiltLine.Append(fieldParts[fieldCounter]);

                   if (fieldCounter != fieldParts.Length - 1)
                   {
                       rebuiltLine.Append(_fieldSeparator);
                   }
               }

               returnValue = rebuiltLine.ToString();
           }
           else if (componentParts.Length > component - 1)
           {
               // The selected component becomes the text to split into subcomponents.
               repetitionSubject = componentParts[component -1];
           }
           else
           {
               return reportLine; 
           }

            //subcomponent
           if (subComponent != 0 && component != 0 && repetition != 0 && field != 0)
           {
               subComponentParts = getParts(_subcomponentSeparator, repetitionSubject);
           }

           // A subcomponent that does not already exist leaves the line as it was.
           if (subComponentParts == null || subComponentParts.Length <= subComponent - 1)
                return returnValue;

           // For component "A&B", subcomponent 2 set to "X" gives "A&X", and the component,
           // repetition and field are then rejoined in turn.
           if (subComponent != 0 && component != 0 && repetition != 0 && field != 0)
            {
                //replace subcomponent only
                subComponentParts[subComponent - 1] = value;

                StringBuilder rebuiltSubcomponent = new StringBuilder();
                for (int subComponentCounter = 0; subComponentCounter < subComponentParts.Length; subComponentCounter++)
                {
                    rebuiltSubcomponent.Append(subComponentParts[subComponentCounter]);
                       
                    if (subComponentCounter != subComponentParts.Length - 1)
                    {
                        rebuiltSubcomponent.Append(_subcomponentSeparator);
                    }
                }

                //re-assemble component

                componentParts[component - 1] = rebuiltSubcomponent.ToString();

                StringBuilder rebuiltComponent = new StringBuilder();
                for (int componentCounter = 0; componentCounter < componentParts.Length; componentCounter++)
                {
                    rebuiltComponent.Append(componentParts[componentCounter]);

                    if (componentCounter != componentParts.Length - 1)
                    {
                        rebuiltComponent.Append(_componentSeparator);
                    }
                }

                //re-assemble repetition

                repetitionParts[repetition - 1] = rebuiltComponent.ToString();

                StringBuilder rebuiltRepetition = new StringBuilder();
                for (int repetitionCounter = 0; repetitionCounter < repetitionParts.Length; repetitionCounter++)
                {
                    rebuiltRepetition.Append(repetitionParts[repetitionCounter]);

                    if (repetitionCounter != repetitionParts.Length - 1)
                    {
                        rebuiltRepetition.Append(_repetitionSeparator);
                    }
                }

                //re-assemble the rest of the fields
                fieldParts[field] = rebuiltRepetition.ToString();

                StringBuilder rebuiltLine = new StringBuilder();
                for (int fieldCounter = 0; fieldCounter < fieldParts.Length; fieldCounter++)
                {
                    rebuiltLine.Append(fieldParts[fieldCounter]);

                    if (fieldCounter != fieldParts.Length - 1)
                    {
                        rebuiltLine.Append(_fieldSeparator);
                    }
                }

                returnValue = rebuiltLine.ToString();
            }
           
            return returnValue;
        }

        /// <summary>
        /// Every level splits with plain String.Split, so escape sequences are not treated
        /// specially; escaped text holds no raw delimiters, so its splits stay intact.
        /// </summary>
        private string[] getParts(char separator, string value)
        {
            return value.Split(separator);
        }

        /// <summary>
        /// Replaces escape codes with the characters they stand for
        /// </summary>
        /// <param name="escapedText"></param>
        /// <returns></returns>
        public static string DeEscapeCode(char fieldSeparator, string delimiters, string escapedText)
        {
            // Null or empty input is returned as given.
            if (string.IsNullOrEmpty(escapedText))
                return escapedText;
            else
            {
                char escapeChar = delimiters[2]; //"|^~\&";
                StringBuilder returnValue = new StringBuilder();
                int position = 0;

                // The text is read once from left to right, and each sequence from one escape
                // character to the next is taken whole, so "\E\F\" yields "\F\" rather than "|".
                // An unknown sequence, or an escape character with no closing one, stays as it is.
                while (position < escapedText.Length)
                {
                    // The closing escape character is searched from the next position, so "\S\"
                    // spans three characters and its inner code is "S".
                    int closing = escapedText[position] == escapeChar ? escapedText.IndexOf(escapeChar, position + 1) : -1;

                    if (closing < 0)
                    {
                        returnValue.Append(escapedText[position]);
                        position++;
                        continue;
                    }

                    // For "a\S\b" with the default delimiters the inner code "S" appends '^',
                    // giving "a^b".
                    switch (escapedText.Substring(position + 1, closing - position - 1))
                    {
                        case "F": returnValue.Append(fieldSeparator); break;
                        case "S": returnValue.Append(delimiters[0]); break;
                        case "R": returnValue.Append(delimiters[1]); break;
                        case "E": returnValue.Append(delimiters[2]); break;
                        case "T": returnValue.Append(delimiters[3]); break;
                        case "X09": returnValue.Append('\t'); break;
                        case "X0A": returnValue.Append('\n'); break;
                        case "X0D": returnValue.Append('\r'); break;
                        // An unrecognised code is copied through with both its escape characters.
                        default: returnValue.Append(escapedText, position, closing - position + 1); break;
                    }

                    position = closing + 1;
                }

                return returnValue.ToString();
            }

        }

        /// <summary>
        /// Processes the input and escapes special control characters
        /// </summary>
        /// <param name="escapingText"></param>
        /// <returns></returns>
        public static string EscapeCode(char fieldSeparator, string delimiters, string escapingText)
        {
            // Null or empty input is returned as given.
            if (string.IsNullOrEmpty(escapingText))
            {
                return escapingText;
            }
            else {
                char escapeChar = delimiters[2]; //"|^~\&";

                // The escape character is replaced first, so the escape characters added by later
                // replacements are not escaped again; for example "a|b" becomes "a\F\b" and "a\b"
                // becomes "a\E\b". NUL becomes a space. Newline is replaced before carriage
                // return, so CRLF becomes "\X0D\\X0A\", which DeEscapeCode reads back as two
                // codes.
                return escapingText.Replace('\0', ' ')
                            .Replace(delimiters.Substring(2, 1), string.Format("{0}E{0}", escapeChar))
                            .Replace(string.Format("{0}", fieldSeparator), string.Format("{0}F{0}", escapeChar))
                            .Replace(delimiters.Substring(1, 1), string.Format("{0}R{0}", escapeChar))
                            .Replace(delimiters.Substring(0, 1), string.Format("{0}S{0}", escapeChar))
                            .Replace(delimiters.Substring(3, 1), string.Format("{0}T{0}", escapeChar))
                            .Replace("\t", string.Format("{0}X09{0}", escapeChar))
                            .Replace("\n", string.Format("{0}X0A{0}", escapeChar))
                            .Replace("\r", string.Format("{0}X0D{0}", escapeChar));
            }
        }
        #endregion

    }

    /// <summary>
    /// Addresses one value in a segment; Read and Modify convert the numeric parts with int.Parse
    /// on every use.
    /// </summary>
    public class HL7V2Location : ILocation
    {
        public string id { get; set; }
        public string segment { get; set; }
        /// <summary>
        /// Numbers are stored as text; "0" at a level stops the walk at the level above, and levels
        /// below a zero are ignored when reading.
        /// </summary>
        public string field { get; set; }
        public string repetition { get; set; }
        public string component { get; set; }
        public string subComponent { get; set; }
    }
}
