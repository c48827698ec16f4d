// Stand-in for the VSTO runtime (which can't be had here): marks the host item that the start
// sequence creates first.
using System;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index) { Index = index; }

        public int Index { get; private set; }
    }
}
