/*
 * Defines a COM-tagged enum of component suppression states whose explicit values fix the integers
 * exchanged with the host, so members must not be renumbered.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SolidWorks.Interop.swconst
{
	[Guid("C7044F4E-27E1-4095-B6A5-35682477B8C8")]
    public enum swComponentSuppressionState_e
    {
        swComponentSuppressed = 0,
        swComponentLightweight = 1,
        swComponentFullyResolved = 2,
        swComponentResolved = 3,
        swComponentFullyLightweight = 4,
    }
}
