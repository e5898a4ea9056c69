// Stand-in for the SolidWorksTools library that SolidWorks add-ins link: the attribute that names an
// add-in class to the host.
using System;

namespace SolidWorksTools
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SwAddinAttribute : Attribute
    {
        public string Description { get; set; }
        public string Title { get; set; }
        public bool LoadAtStartup { get; set; }
    }
}
