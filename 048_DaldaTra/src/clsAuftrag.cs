namespace DaldaTra
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Order interface with Name as the default member. All of its members come from _clsAuftrag.
    /// </summary>
    [DefaultMember("Name"), Guid("5BA56AB2-A1EC-4B9D-9362-4D0251797323"), TypeLibType((short) 2)]
    [CoClass(typeof(clsAuftragClass)), ComImport]
    public interface clsAuftrag : _clsAuftrag
    {
    }
}
