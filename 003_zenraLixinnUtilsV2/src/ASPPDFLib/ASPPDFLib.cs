/*
 * Declares COM interop interfaces through which managed code drives an external PDF component: a
 * manager object creates a document, and the document can import content from a URL and save it to
 * a path. Because of ComImport and the fixed Guid, the runtime binds these interfaces to an
 * existing COM type instead of a managed implementation. The DispId values choose the dispatch
 * member each method calls. Warning 1591 (missing XML comments on public members) is turned off
 * here and restored at the end of the file.
 */
#pragma warning disable 1591

namespace ASPPDFLib
{
    /// <summary>
    /// Documents are obtained through CreateDocument before any IPdfDocument method can be called.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("89925FAD-3B27-4718-BEA6-F26C7D8A0223")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4112)))]
    public interface IPdfManager
    {
        
        /// <summary>
        /// ID is optional and marshalled as a VARIANT (UnmanagedType.Struct), so any object or
        /// Type.Missing can be passed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        IPdfDocument CreateDocument([System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ID);
    }

    /// <summary>
    /// IDocument Interface
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("4319FC4B-FF12-4CD1-92A1-B836574EC557")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4112)))]
    public interface IPdfDocument
    {
        
        /// <summary>
        /// Dispatch ids are per interface, so DispId 3 here does not clash with CreateDocument's 3.
        /// Overwrite is an optional VARIANT, and the returned string comes straight from the COM
        /// method.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        string Save([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Path, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Overwrite);
        
        /// <summary>
        /// Param, Username and Password are optional VARIANTs, so a call may supply only the Url.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(54)]
        string ImportFromUrl([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Url, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Param, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Username, [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Password);
    }
}

#pragma warning restore 1591
