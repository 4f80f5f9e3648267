/*
 * Declares the managed COM interop surface for a mail-store component: dual interfaces whose calls
 * are routed by DispId and vtable order, a creatable class whose extern methods are bound to the
 * COM object at runtime, and sink-helper and event-provider pairs for five event interfaces. Each
 * event provider wraps a runtime-callable wrapper cast to IConnectionPointContainer. Its Init
 * method then looks up one connection point by a fixed interface id and starts an empty list of
 * sink helpers. The constructor must run before Init, since Init reads the container the
 * constructor stores. The collection interfaces expose COM enumeration as IEnumerator, so folders
 * and attachments can be walked with foreach.
 */
namespace MAILSTORELib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// The interface is imported and dual, so the order of the declarations below fixes each
    /// method's vtable slot, and each DispId must equal the id the component's type library gives
    /// that method. Reordering members or renumbering an id would send early-bound or late-bound
    /// calls to the wrong entry. The ids have gaps, with no 5, 7, 0x18 to 0x1a or 0x1c.
    /// </summary>
    [ComImport, Guid("18A76B97-45C1-11D3-80DC-00C04F6B92D0"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMailStore
    {
        /// <summary>
        /// UnmanagedType.Struct marshals the object as a VARIANT, so the message can be any value a
        /// VARIANT can carry, including a COM object.
        /// </summary>
        [DispId(1)]
        int AddQuickMessageObject([MarshalAs(UnmanagedType.Struct)] object objMessage, int nOptions);
        /// <summary>
        /// BStr sends the path as a COM BSTR, and a null string is passed as a null BSTR.
        /// </summary>
        [DispId(2)]
        int OpenStore([MarshalAs(UnmanagedType.BStr)] string strStorePath, int nOptions);
        [DispId(3)]
        int CloseStore();
        [DispId(4)]
        int CreateStore([MarshalAs(UnmanagedType.BStr)] string strStorePath, int nOptions);
        [DispId(6)]
        int SelectFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions, int nReserved);
        [DispId(8)]
        int CreateFolder([MarshalAs(UnmanagedType.BStr)] string strFolderName, int nFolderFlags);
        [DispId(9)]
        int DeleteFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions);
        [DispId(10)]
        int SetVisibility(int nVisible);
        [DispId(11)]
        int MoveFirst(int nOptions);
        [DispId(12)]
        int MoveNext(int nOptions);
        [DispId(13)]
        int RenameFolder([MarshalAs(UnmanagedType.BStr)] string strOldName, [MarshalAs(UnmanagedType.BStr)] string strNewName);
        [DispId(14)]
        int GetMessageCount(int nOptions);
        [DispId(15)]
        int SetMessagePointer(int nMessageNumber, int nOptions);
        [DispId(0x10)]
        int DeselectFolder();
        [DispId(0x11)]
        int DeleteMessage(int nMessageNumber, int nOptions);
        [DispId(0x12)]
        int CompactFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions, int nReserved);
        [DispId(0x13)]
        int RecoverFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions, int nReserved);
        [DispId(0x14)]
        int RecoverStore([MarshalAs(UnmanagedType.BStr)] string strStorePath, int nOptions, int nReserved);
        [DispId(0x15)]
        int GetLastError();
        [DispId(0x16)]
        int SetFolderFlags([MarshalAs(UnmanagedType.Struct)] object vFolder, int nFlags);
        [DispId(0x17)]
        int SetMessageFlags(int nMessageNumber, int nFlags);
        [DispId(0x1b)]
        int AddMessageFile([MarshalAs(UnmanagedType.BStr)] string strFileName, [MarshalAs(UnmanagedType.BStr)] string strUserData, int nOptions);
        /// <summary>
        /// The returned BSTR is copied into a managed string, and the marshaller then frees the
        /// native BSTR.
        /// </summary>
        [DispId(0x1d)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMessageFile(int nRecordNumber, int nOptions, int nReserved);
        /// <summary>
        /// The VARIANT result comes back as a boxed value or, when it holds an interface pointer,
        /// as a runtime-callable wrapper for that COM object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x1e)]
        object GetQuickMessageObject(int nMessageNumber, int nOptions, int nReserved);
    }

    /// <summary>
    /// Hidden from type-library browsers and given no class interface, so COM sees only the event
    /// interface this sink implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IMailStoreQuickMessageEvents_SinkHelper : _IMailStoreQuickMessageEvents
    {
        /// <summary>
        /// Public int that the constructor starts at zero; any code holding the sink can read or
        /// overwrite it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so sinks can only be created from inside this assembly.
        /// </summary>
        internal _IMailStoreQuickMessageEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class _IMailStoreQuickMessageEvents_EventProvider : _IMailStoreQuickMessageEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor from the wrapped COM object; Init dereferences it, so it
        /// must be non-null before Init runs.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Untyped list that stays null until Init creates it empty.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Holds the connection point that FindConnectionPoint returns for the fixed interface id
        /// in Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Not called from the constructor, so a new provider has neither a connection point nor a
        /// sink list until Init runs. Calling Init again replaces both and drops any helpers
        /// already in the list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point;
            // The sixteen bytes form a GUID in its byte-array layout and name the source interface
            // to find; changing any byte makes the lookup target a different interface.
            Guid iid = new Guid(new byte[] { 
                0xa1, 0x6b, 0xa7, 0x18, 0xc1, 0x45, 0xd3, 0x11, 0x80, 220, 0, 0xc0, 0x4f, 0x6b, 0x92, 0xd0
            });
            // ComTypes declares FindConnectionPoint without PreserveSig. A failing HRESULT, such
            // as when the object offers no connection point for iid, is therefore thrown as an
            // exception, and the two assignments after it do not run.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// The cast performs a QueryInterface on the wrapper: an object without
        /// IConnectionPointContainer throws InvalidCastException here. A null argument passes the
        /// cast and fails only later, when Init dereferences the container.
        /// </summary>
        public _IMailStoreQuickMessageEvents_EventProvider(object RCWObject)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        /// <summary>
        /// Runs the finalization logic directly and then suppresses the finalizer, so that logic
        /// does not run a second time when the garbage collector reclaims the provider.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// ComImport with FCanCreate means constructing this class with new asks COM to create the
    /// object registered under the Guid. Each extern method is bound to that object rather than
    /// having a managed body. ComSourceInterfaces names _IMailStoreEvents as the event interface
    /// that managed handlers attach to.
    /// </summary>
    [ComImport, ComSourceInterfaces(typeof(_IMailStoreEvents)), Guid("5B8BE023-76A2-4F6D-8993-F7E588D79D98"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EasyMailMailStoreObjClass : IMailStore, EasyMailMailStoreObj, _IMailStoreEvents_Event
    {
        /// <summary>
        /// Each extern member keeps the DispId of the matching IMailStore method, so calls through
        /// the class and through the interface reach the same COM entry.
        /// </summary>
        [DispId(1)]
        public virtual extern int AddQuickMessageObject([MarshalAs(UnmanagedType.Struct)] object objMessage, int nOptions);
        [DispId(2)]
        public virtual extern int OpenStore([MarshalAs(UnmanagedType.BStr)] string strStorePath, int nOptions);
        [DispId(3)]
        public virtual extern int CloseStore();
        [DispId(4)]
        public virtual extern int CreateStore([MarshalAs(UnmanagedType.BStr)] string strStorePath, int nOptions);
        [DispId(6)]
        public virtual extern int SelectFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions, int nReserved);
        [DispId(8)]
        public virtual extern int CreateFolder([MarshalAs(UnmanagedType.BStr)] string strFolderName, int nFolderFlags);
        [DispId(9)]
        public virtual extern int DeleteFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions);
        [DispId(10)]
        public virtual extern int SetVisibility(int nVisible);
        [DispId(11)]
        public virtual extern int MoveFirst(int nOptions);
        [DispId(12)]
        public virtual extern int MoveNext(int nOptions);
        [DispId(13)]
        public virtual extern int RenameFolder([MarshalAs(UnmanagedType.BStr)] string strOldName, [MarshalAs(UnmanagedType.BStr)] string strNewName);
        [DispId(14)]
        public virtual extern int GetMessageCount(int nOptions);
        [DispId(15)]
        public virtual extern int SetMessagePointer(int nMessageNumber, int nOptions);
        [DispId(0x10)]
        public virtual extern int DeselectFolder();
        [DispId(0x11)]
        public virtual extern int DeleteMessage(int nMessageNumber, int nOptions);
        [DispId(0x12)]
        public virtual extern int CompactFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions, int nReserved);
        [DispId(0x13)]
        public virtual extern int RecoverFolder([MarshalAs(UnmanagedType.Struct)] object vFolder, int nOptions, int nReserved);
        [DispId(0x14)]
        public virtual extern int RecoverStore([MarshalAs(UnmanagedType.BStr)] string strStorePath, int nOptions, int nReserved);
        [DispId(0x15)]
        public virtual extern int GetLastError();
        [DispId(0x16)]
        public virtual extern int SetFolderFlags([MarshalAs(UnmanagedType.Struct)] object vFolder, int nFlags);
        [DispId(0x17)]
        public virtual extern int SetMessageFlags(int nMessageNumber, int nFlags);
        [DispId(0x1b)]
        public virtual extern int AddMessageFile([MarshalAs(UnmanagedType.BStr)] string strFileName, [MarshalAs(UnmanagedType.BStr)] string strUserData, int nOptions);
        [DispId(0x1d)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetMessageFile(int nRecordNumber, int nOptions, int nReserved);
        /// <summary>
        /// The attribute order differs from the interface declaration, but the DispId and VARIANT
        /// return marshalling are identical.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x1e)]
        public virtual extern object GetQuickMessageObject(int nMessageNumber, int nOptions, int nReserved);
    }

    /// <summary>
    /// Same shape as the quick-message sink, but it implements the recipient event interface
    /// instead.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IMailStoreRecipientEvents_SinkHelper : _IMailStoreRecipientEvents
    {
        public int m_dwCookie;

        internal _IMailStoreRecipientEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class _IMailStoreRecipientEvents_EventProvider : _IMailStoreRecipientEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Follows the same lookup-then-list order as the quick-message provider; only the
        /// interface id bytes differ.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point;
            Guid iid = new Guid(new byte[] { 
                3, 0xed, 0xcf, 0x47, 0xa1, 0x19, 0x6c, 0x4d, 0x9e, 15, 0x59, 5, 0x59, 0xca, 0xd6, 0x76
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _IMailStoreRecipientEvents_EventProvider(object RCWObject)
        {
            // A wrapper lacking IConnectionPointContainer fails this cast, just as in the other
            // providers.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IMailStoreEvents_SinkHelper : _IMailStoreEvents
    {
        public int m_dwCookie;

        internal _IMailStoreEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class _IMailStoreEvents_EventProvider : _IMailStoreEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Finds the connection point for the general mail-store event interface, using the same
        /// steps as the other providers.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point;
            Guid iid = new Guid(new byte[] { 
                0x9b, 0x6b, 0xa7, 0x18, 0xc1, 0x45, 0xd3, 0x11, 0x80, 220, 0, 0xc0, 0x4f, 0x6b, 0x92, 0xd0
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _IMailStoreEvents_EventProvider(object RCWObject)
        {
            // The container kept here is the one that every later Init call queries.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IMailStoreAttachmentEvents_SinkHelper : _IMailStoreAttachmentEvents
    {
        public int m_dwCookie;

        internal _IMailStoreAttachmentEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class _IMailStoreAttachmentEvents_EventProvider : _IMailStoreAttachmentEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Attachment-event lookup; if the id bytes match no connection point, the exception leaves
        /// the sink list null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point;
            Guid iid = new Guid(new byte[] { 
                0xa4, 0x6b, 0xa7, 0x18, 0xc1, 0x45, 0xd3, 0x11, 0x80, 220, 0, 0xc0, 0x4f, 0x6b, 0x92, 0xd0
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _IMailStoreAttachmentEvents_EventProvider(object RCWObject)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IMailStoreEnvelopeEvents_SinkHelper : _IMailStoreEnvelopeEvents
    {
        public int m_dwCookie;

        internal _IMailStoreEnvelopeEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class _IMailStoreEnvelopeEvents_EventProvider : _IMailStoreEnvelopeEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint point;
            // A GUID in byte-array form for the envelope event interface; keep all sixteen bytes
            // together when editing.
            Guid iid = new Guid(new byte[] { 
                0x71, 0x8c, 0x96, 1, 0x18, 0xe0, 14, 0x44, 0x9f, 0xfc, 0x97, 0x55, 0x4e, 0xb8, 0x5a, 0x29
            });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _IMailStoreEnvelopeEvents_EventProvider(object RCWObject)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            // Suppression follows the explicit call, so finalization logic for this provider runs
            // at most once through Dispose.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Late-bound callers reach these two members by DispIds 12 and 0x10, which must match the
    /// server's type library.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("18A76B9F-45C1-11D3-80DC-00C04F6B92D0")]
    public interface IMailStoreQuickMessage
    {
        [DispId(12)]
        int Clear();
        /// <summary>
        /// strCaption crosses as a BSTR, while hWnd and nFlags are passed as plain 32-bit values.
        /// </summary>
        [DispId(0x10)]
        int DoViewDlg(int hWnd, [MarshalAs(UnmanagedType.BStr)] string strCaption, int nFlags);
    }

    /// <summary>
    /// Inheriting IEnumerable lets managed callers use foreach over the folders, with the
    /// enumerator supplied by the DispId -4 member below.
    /// </summary>
    [ComImport, Guid("943BDA7B-882B-4B62-8DE8-4F68C0188560"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMailStoreFolders : IEnumerable
    {
        [DispId(2)]
        void Delete(int I);
        [DispId(3)]
        void DeleteAll();
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the IEnumVARIANT the server
        /// returns as an IEnumerator, and FRestricted hides the member from scripting clients. The
        /// new keyword replaces IEnumerable.GetEnumerator, so foreach goes through this COM call.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(4)]
        int Refresh();
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), Guid("5E180AB1-1AAB-47F2-8B14-8CCAA12654BE")]
    public interface IMailStoreAttachments : IEnumerable
    {
        [DispId(2)]
        void Delete(int I);
        [DispId(3)]
        void DeleteAll();
        /// <summary>
        /// The attachment is passed as a VARIANT, so a file name or a COM object can be handed
        /// over, and the server's int result is returned unchanged.
        /// </summary>
        [DispId(4)]
        int Add([MarshalAs(UnmanagedType.Struct)] object vAttachment);
        /// <summary>
        /// Same enumeration bridge as for folders: the COM enumerator is turned into an IEnumerator
        /// for foreach.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        new IEnumerator GetEnumerator();
        /// <summary>
        /// DispId 0 is DISPID_VALUE, which makes get_Item the default member, so late-bound callers
        /// can index the collection directly. The VARIANT result is converted the same way as the
        /// other Struct returns.
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Item(int Index);
    }
}
