/*
 * Declares an empty internal class with only a parameterless constructor.
 */
using System.Runtime.CompilerServices;

internal class ILLicenseModule
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ILLicenseModule()
    {
    }
}
