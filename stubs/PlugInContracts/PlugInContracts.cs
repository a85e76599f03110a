// Stand-in for the host program's contracts assembly PlugInContracts, which can't be had here.
// It declares only the members that the plug-in's callers use.
using System;
using System.Collections.Generic;

namespace PlugInContracts
{
    /// <summary>
    /// A place in a report; each report type adds its own address parts
    /// </summary>
    public interface ILocation
    {
    }

    /// <summary>
    /// A report that the host parses, reads and modifies at registered locations
    /// </summary>
    public interface IReport
    {
        Dictionary<string, ILocation> Locations { get; }

        ILocation CreateLocationInstance();

        void Parse(string input);

        string Read(string locationId);

        void Modify(Func<string, string> func, string location);
    }

    /// <summary>
    /// The patterns by which the host finds the start and end of each report in a text
    /// </summary>
    public interface ISearchPattern
    {
        string BeginIndicator { get; }

        string EndIndicator { get; }
    }
}
