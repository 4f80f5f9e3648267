/*
 * Declares COM interop bindings for an IMAP4 mail client and connects its outgoing events to .NET
 * delegates. When the first Status or OnAlert handler is added, _IEMIMAP4Events_EventProvider
 * looks up a connection point on the COM object. It then wraps each handler in its own
 * _IEMIMAP4Events_SinkHelper and subscribes that sink with Advise. The COM object calls Status or
 * OnAlert on every subscribed sink, and each sink forwards the call only to the delegate it holds.
 * Removing a handler unsubscribes its sink, and removing the last sink of either kind releases the
 * connection point, so a later add starts over. The three class declarations hold no logic, and
 * each of their members is dispatched to the underlying COM object.
 */
namespace EASYMAILIMAP4Lib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// Hidden from the type library and given no generated class interface. Instances exist only to
    /// be handed to Advise, which makes the COM object call this sink's Status and OnAlert methods.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IEMIMAP4Events_SinkHelper : _IEMIMAP4Events
    {
        /// <summary>
        /// Set only by the provider's Status add accessor. Each sink is built for one handler, so
        /// at most one of the two delegate fields is ever non-null.
        /// </summary>
        public _IEMIMAP4Events_StatusEventHandler m_StatusDelegate = null;
        public _IEMIMAP4Events_OnAlertEventHandler m_OnAlertDelegate = null;
        /// <summary>
        /// Holds the cookie that Advise returned. Both the remove accessors and Dispose pass it to
        /// Unadvise to end this sink's subscription.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create sinks, and the
        /// provider creates one for every handler added.
        /// </summary>
        internal _IEMIMAP4Events_SinkHelper()
        {
        }

        /// <summary>
        /// The COM object calls this on every subscribed sink, so sinks made for OnAlert receive it
        /// too. The null check drops the call for those sinks, and a Status sink forwards the three
        /// values unchanged.
        /// </summary>
        public void Status(int ProgressStage, int ByteCount, int TotalBytes)
        {
            if (this.m_StatusDelegate != null)
            {
                this.m_StatusDelegate(ProgressStage, ByteCount, TotalBytes);
            }
        }

        /// <summary>
        /// Mirrors Status: a sink added for Status has no alert delegate and ignores this call.
        /// </summary>
        public void OnAlert(string AlertText)
        {
            if (this.m_OnAlertDelegate != null)
            {
                this.m_OnAlertDelegate(AlertText);
            }
        }
    }

    /// <summary>
    /// Keeps one shared sink list for both events. Every accessor and Dispose runs under a lock on
    /// this instance, so the list and the connection point always change together.
    /// </summary>
    internal sealed class _IEMIMAP4Events_EventProvider : _IEMIMAP4Events_Event, IDisposable
    {
        /// <summary>
        /// The cast fails with InvalidCastException if the object passed in does not implement
        /// IConnectionPointContainer.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null until the first handler is added, and null again after the last remove or after
        /// Dispose. It holds sinks for both events.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value here is the "not initialised" signal the add accessors test before calling
        /// Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        public _IEMIMAP4Events_EventProvider(object container)
        {
            // Makes no COM call here; the connection point is looked up only when the first
            // handler is added.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Called only from the add accessors, under the lock, and only while no connection point
        /// is held. It always starts with an empty sink list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Identifies the outgoing interface whose connection point is requested from the
            // container.
            Guid iid = new Guid(new byte[] { 0x84, 0x73, 0x94, 0xc6, 1, 0x71, 0xd3, 0x11, 0x81, 0x3d, 0, 0xc0, 0x4f, 0x6b, 0x92, 0xd0 });
            // Any COM failure from this lookup comes back as an exception, which leaves both
            // fields unchanged.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public event _IEMIMAP4Events_StatusEventHandler Status
        {
            add
            {
                // Serialises this accessor with the other accessors and Dispose, so concurrent
                // adds cannot both run Init or interleave list updates.
                Monitor.Enter(this);
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // Each added handler gets its own sink and its own Advise subscription. Adding
                    // the same delegate twice therefore delivers each event to it twice.
                    _IEMIMAP4Events_SinkHelper sink = new _IEMIMAP4Events_SinkHelper();
                    int pdwCookie = 0;
                    // The delegate is assigned only after Advise returns. A callback arriving in
                    // between finds a null delegate and is dropped by the sink's null check.
                    this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                    sink.m_dwCookie = pdwCookie;
                    sink.m_StatusDelegate = value;
                    // The sink is recorded only after Advise succeeds, so a throwing Advise leaves
                    // no stale entry behind.
                    this.m_aEventSinkHelpers.Add(sink);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // A null list means nothing is subscribed, so removing a handler at that point
                    // does nothing.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // The count is read before the loop, which is sound because the loop
                        // breaks right after the one RemoveAt.
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IEMIMAP4Events_SinkHelper helper = (_IEMIMAP4Events_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Delegate equality matches both the target and the method. Only the
                            // first matching sink is removed, so two adds of the same delegate
                            // need two removes. A delegate that was never added matches nothing.
                            if ((helper.m_StatusDelegate != null) && helper.m_StatusDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count is the list size before removal, so a value of 1 or less
                                // means the list is now empty. For example, with one Status sink
                                // and one OnAlert sink, count is 2 and the connection point stays
                                // held. Only the last removal of either kind releases it and
                                // resets both fields, so the next add calls Init again.
                                if (count <= 1)
                                {
                                    // Drops the runtime wrapper's reference to the connection
                                    // point before the field is cleared.
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public event _IEMIMAP4Events_OnAlertEventHandler OnAlert
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Shares the Status accessor's lazy set-up, so whichever event is subscribed
                    // first triggers Init.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IEMIMAP4Events_SinkHelper sink = new _IEMIMAP4Events_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                    sink.m_dwCookie = pdwCookie;
                    sink.m_OnAlertDelegate = value;
                    this.m_aEventSinkHelpers.Add(sink);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        for (int i = 0; i < count; i++)
                        {
                            _IEMIMAP4Events_SinkHelper helper = (_IEMIMAP4Events_SinkHelper) this.m_aEventSinkHelpers[i];
                            // Matches the same way as the Status remove accessor. Status sinks are
                            // skipped here because their alert delegate is null.
                            if ((helper.m_OnAlertDelegate != null) && helper.m_OnAlertDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Ends every subscription at once, whatever handlers remain.
        /// </summary>
        public void Dispose()
        {
            Monitor.Enter(this);
            try
            {
                // The null check makes a second call, or a call with no handlers ever added, a
                // no-op.
                if (this.m_ConnectionPoint != null)
                {
                    // Unadvises every sink of both kinds in list order, then releases the
                    // connection point a single time.
                    foreach (_IEMIMAP4Events_SinkHelper helper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
            GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// Because the class is ComImport, constructing it activates the COM class with this
    /// identifier. All its members are extern and dispatch straight to that object.
    /// </summary>
    [ComImport, Guid("001A0031-1C07-4F03-9C9E-6E78DEC830F7"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EMIMAP4EnvelopesClass : IEMIMAP4Envelopes, EMIMAP4Envelopes, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Delete(int I);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void DeleteAll();
        /// <summary>
        /// DispId -4 is the standard enumerator dispatch ID, and the restricted flag hides it from
        /// type-library browsers. The custom marshaler turns the COM enumerator into an
        /// IEnumerator, so foreach works on the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Same shape as the envelope collection: indexed Delete, DeleteAll and a marshalled
    /// enumerator.
    /// </summary>
    [ComImport, Guid("7871A146-7AB3-418E-9045-A914B2A68562"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class EMIMAP4MailboxesClass : IEMIMAP4Mailboxes, EMIMAP4Mailboxes, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Delete(int I);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void DeleteAll();
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
    }

    /// <summary>
    /// ComSourceInterfaces names the outgoing event interface. That lets the runtime serve the
    /// Status and OnAlert events below through the event provider above, built over this COM
    /// object.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("703B353E-FA2E-4072-8DDF-F70AAC7E527E"), ComSourceInterfaces("EASYMAILIMAP4Lib._IEMIMAP4Events\0\0")]
    public class EasyMailIMAP4Class : IEMIMAP4, EasyMailIMAP4, _IEMIMAP4Events_Event
    {
        /// <summary>
        /// String arguments are marshalled as BSTRs. Each method's int result comes back from the
        /// COM object without any interpretation here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern int Connect([MarshalAs(UnmanagedType.BStr)] string strServer);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern int Login([MarshalAs(UnmanagedType.BStr)] string strUser, [MarshalAs(UnmanagedType.BStr)] string strPassword);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern int Logout();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern int Disconnect();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern int IsConnected();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern int SelectMailbox([MarshalAs(UnmanagedType.BStr)] string strMailbox);
        /// <summary>
        /// The bUID flag here and on later methods is passed as a plain int, not a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern int DownloadEnvelopes(int nFirst, int nLast, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern int DownloadMailboxes(int nFlag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern int DownloadMessage(int nMsg, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern int CreateMailbox([MarshalAs(UnmanagedType.BStr)] string strMailbox);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern int RenameMailbox([MarshalAs(UnmanagedType.BStr)] string strMailbox, [MarshalAs(UnmanagedType.BStr)] string strNewMailbox);
        /// <summary>
        /// Returns a BSTR that the marshaller converts into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorString();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern int DeleteMailbox([MarshalAs(UnmanagedType.BStr)] string strMailbox);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern int Noop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
        public virtual extern int Expunge();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
        public virtual extern int SetMessageFlags(int nMsg, int nFlags, int nMethod, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
        public virtual extern int Subscribe([In, MarshalAs(UnmanagedType.BStr)] string strMailbox);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(26)]
        public virtual extern int Unsubscribe([MarshalAs(UnmanagedType.BStr), In] string strMailbox);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(27)]
        public virtual extern int Append([MarshalAs(UnmanagedType.BStr), In] string strMailbox, [In] int nFlags, [MarshalAs(UnmanagedType.BStr), In] string strDate, [MarshalAs(UnmanagedType.BStr), In] string strMessage);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern int CopyMessages([MarshalAs(UnmanagedType.BStr), In] string strMailbox, [In] int nFirst, [In] int nLast, [In] int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)]
        public virtual extern int ExpungeAndClose();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(36)]
        public virtual extern int DeleteMessages(int nFirst, int nLast, int bUID);
        /// <summary>
        /// The pointer and user value are passed through as 32-bit ints without any conversion
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(38)]
        public virtual extern void SetOnAlertCallback(int nPointer, int nUserDefined);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(39)]
        public virtual extern void SetStatusCallback(int nPointer, int nUserDefined);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(40)]
        public virtual extern int LoadMessage([MarshalAs(UnmanagedType.BStr)] string szFileName, int nFlag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(41)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Search([MarshalAs(UnmanagedType.BStr)] string strCharSet, [MarshalAs(UnmanagedType.BStr)] string strCriteria, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(42)]
        public virtual extern int DownloadBodyStructure(int nID, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2c)]
        public virtual extern int ExamineMailbox([MarshalAs(UnmanagedType.BStr)] string strMailbox);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2e)]
        public virtual extern int GetSocketHandle();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern int DownloadMessageHeaders(int nID, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x31)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string DownloadMessagePart(int nID, int bUID, [MarshalAs(UnmanagedType.BStr)] string strPartID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)]
        public virtual extern int ProxyAuth([MarshalAs(UnmanagedType.BStr)] string strUserName, [MarshalAs(UnmanagedType.BStr)] string strUserPath);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Sort([MarshalAs(UnmanagedType.BStr)] string strSortFields, [MarshalAs(UnmanagedType.BStr)] string strCharSet, [MarshalAs(UnmanagedType.BStr)] string strCriteria, int bUID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x35)]
        public virtual extern int _GetLastSystemErrorCode();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x36)]
        public virtual extern int DownloadToFile(int nMsg, int bUID, [MarshalAs(UnmanagedType.BStr)] string strFilename, int nOptions);
        /// <summary>
        /// Every status value is a by-reference VARIANT passed in both directions. Callers supply
        /// object variables, and after the call those variables hold boxed values set by the COM
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x38)]
        public virtual extern int GetFolderStatus([MarshalAs(UnmanagedType.BStr)] string FolderName, [MarshalAs(UnmanagedType.Struct), In, Out] ref object Messages, [Out, MarshalAs(UnmanagedType.Struct), In] ref object Recent, [MarshalAs(UnmanagedType.Struct), Out, In] ref object UIDNext, [Out, MarshalAs(UnmanagedType.Struct), In] ref object UIDValidity, [MarshalAs(UnmanagedType.Struct), In, Out] ref object Unseen);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern int DownloadEnvelopesEx(int nBegin, int nEnd, int bUID, [MarshalAs(UnmanagedType.BStr)] string HeaderFields);
        /// <summary>
        /// These events have no body in managed code; adding and removing handlers is routed by the
        /// runtime as set up by ComSourceInterfaces.
        /// </summary>
        public virtual extern event _IEMIMAP4Events_StatusEventHandler Status;
        public virtual extern event _IEMIMAP4Events_OnAlertEventHandler OnAlert;
    }
}
