/*
 * Wraps a COM component for .NET: a class and a dual interface whose members reach the component
 * by DispId, plus the event plumbing that turns its two outgoing calls, ConnectLog and Progress,
 * into .NET delegates. Adding a handler makes the event provider look up the component's
 * connection point (on first use), create one sink helper for that handler, advise it, and keep
 * the returned cookie. The component then calls the sink's dispatch methods, which invoke the
 * stored delegate. Removing a handler unadvises its sink, and removing the last one, or disposing
 * the provider, releases the connection point so that the next add starts over.
 */
namespace EASYMAILSMTPLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    /// <summary>
    /// Sink object that COM calls back through the dispatch event interface. The provider creates
    /// one instance per added handler and sets only one of the two delegate fields on it, so each
    /// instance serves exactly one event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _EASYMAILSMTPEvents_SinkHelper : _EASYMAILSMTPEvents
    {

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink; Unadvise needs this same value
        /// to detach the sink later.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// The fields are public so the provider can fill them right after Advise; a null field
        /// means this sink does not serve that event.
        /// </summary>
        public _EASYMAILSMTPEvents_ConnectLogEventHandler m_ConnectLogDelegate = null;
        public _EASYMAILSMTPEvents_ProgressEventHandler m_ProgressDelegate = null;

        internal _EASYMAILSMTPEvents_SinkHelper()
        {
        }

        /// <summary>
        /// Runs when the component fires ConnectLog on this sink. If this sink was created for
        /// Progress instead, the delegate is null and the call is ignored.
        /// </summary>
        public void ConnectLog(string strText, int nCode)
        {
            if (m_ConnectLogDelegate != null)
            {
                m_ConnectLogDelegate(strText, nCode);
                return;
            }
        }
        /// <summary>
        /// Runs when the component fires Progress on this sink; it passes nVal and nMax through to
        /// the handler unchanged.
        /// </summary>
        public void Progress(int nVal, int nMax)
        {
            if (m_ProgressDelegate != null)
            {
                m_ProgressDelegate(nVal, nMax);
                return;
            }
        }
    }

    /// <summary>
    /// Manages the event subscriptions for one component instance. All list and connection point
    /// state is changed under lock(this), so adds and removes from several threads do not
    /// interleave.
    /// </summary>
    internal sealed class _EASYMAILSMTPEvents_EventProvider : _EASYMAILSMTPEvents_Event, System.IDisposable
    {
        /// <summary>
        /// The component itself, cast once in the constructor; it is kept after the connection
        /// point is released so Init can look the point up again.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One entry per handler currently advised. It is null before the first add and again after
        /// the last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface and starts an empty helper list.
        /// Both add methods call it whenever m_ConnectionPoint is null, so it runs again after a
        /// full release.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pConnectionPoint = null;
            // Interface id given to FindConnectionPoint to select which outgoing interface to
            // connect to.
            System.Guid eventsGuid = new System.Guid(new byte[] { 234, 10, 9, 61, 169, 158, 7, 68, 143, 222, 201, 232, 162, 188, 195, 149 });
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each call subscribes separately: a new helper, its own Advise and its own cookie. Adding
        /// the same delegate twice gives two sinks, so it is invoked twice per event.
        /// </summary>
        public void add_ConnectLog(_EASYMAILSMTPEvents_ConnectLogEventHandler handler)
        {
            lock (this) {

                if (m_ConnectionPoint == null) {
                    this.Init();
                }

                _EASYMAILSMTPEvents_SinkHelper helper = new _EASYMAILSMTPEvents_SinkHelper();
                int cookie = 0;

                // Advise must finish before the helper is added to the list, so the cookie kept in
                // the list is always the one the connection point issued.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ConnectLogDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removes only the first helper whose ConnectLog delegate equals the handler. Delegate
        /// equality compares target and method, so a different delegate that wraps the same method
        /// still matches. If nothing matches, nothing changes.
        /// </summary>
        public void remove_ConnectLog(_EASYMAILSMTPEvents_ConnectLogEventHandler handler)
        {
            lock (this) {
                                
                if (m_aEventSinkHelpers != null) {
                    
                    // Count is read before the removal. A value of 1 here means the list is now
                    // empty, which triggers the full release below.
                    int size = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < size; i++) {
                        _EASYMAILSMTPEvents_SinkHelper helper = (_EASYMAILSMTPEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (helper.m_ConnectLogDelegate != null) { //Make sure we don't accidently remove one from another event!
                            if (helper.m_ConnectLogDelegate.Equals(handler) == true) {
                                // The loop breaks right after this RemoveAt, so the shifted
                                // indexes are never read.
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Once the last sink is gone, the connection point is released and
                                // both fields are cleared; a later add sees null and calls Init
                                // again.
                                if (size <= 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Same flow as add_ConnectLog, except the helper stores the Progress delegate.
        /// </summary>
        public void add_Progress(_EASYMAILSMTPEvents_ProgressEventHandler handler)
        {
            lock (this) {

                if (m_ConnectionPoint == null) {
                    this.Init();
                }

                _EASYMAILSMTPEvents_SinkHelper helper = new _EASYMAILSMTPEvents_SinkHelper();
                int cookie = 0;

                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ProgressDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Same flow as remove_ConnectLog, but it matches on the Progress delegate. The null check
        /// skips helpers that serve ConnectLog.
        /// </summary>
        public void remove_Progress(_EASYMAILSMTPEvents_ProgressEventHandler handler)
        {
            lock (this) {
                                
                if (m_aEventSinkHelpers != null) {
                    
                    int size = m_aEventSinkHelpers.Count;

                    for (int i = 0; i < size; i++) {
                        _EASYMAILSMTPEvents_SinkHelper helper = (_EASYMAILSMTPEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (helper.m_ProgressDelegate != null) { //Make sure we don't accidently remove one from another event!
                            if (helper.m_ProgressDelegate.Equals(handler) == true) {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (size <= 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException at construction if the object does not expose
        /// IConnectionPointContainer. No connection point is requested until the first handler is
        /// added.
        /// </summary>
        public _EASYMAILSMTPEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Runs the cleanup in Finalize through reflection, then suppresses finalization so the GC
        /// does not run the same cleanup again.
        /// </summary>
        public void Dispose()
        {
            this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unadvises every remaining sink by its cookie and then releases the connection point. If
        /// no handler was ever added, or all were removed, m_ConnectionPoint is null and nothing
        /// happens.
        /// </summary>
        private void Finalize()
        {
            lock (this) {
                if (m_ConnectionPoint != null) {
                    foreach (_EASYMAILSMTPEvents_SinkHelper helper in m_aEventSinkHelpers) {
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }

    }

    /// <summary>
    /// COM-imported class: the runtime creates the component from the Guid and forwards each extern
    /// member to it. ComSourceInterfaces names the dispatch interface that the component raises
    /// events through.
    /// </summary>
    [ComImport, ComSourceInterfaces("EASYMAILSMTPLib._EASYMAILSMTPEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("DAFA4BF6-C807-463C-8745-C9E0C90CF84F"), ClassInterface(ClassInterfaceType.None)]
    public class EasyMailSMTPObjClass : IEasyMailSMTPObj, EasyMailSMTPObj, _EASYMAILSMTPEvents_Event
    {
        /// <summary>
        /// The DispIds on this class match the ones on IEasyMailSMTPObj member for member, so
        /// late-bound and early-bound calls reach the same component method.
        /// </summary>
        [DispId(2)]
        public virtual extern int Send();
        [DispId(10)]
        public virtual extern int AddAttachment([MarshalAs(UnmanagedType.BStr)] string szFileName, int nMode);
        [DispId(13)]
        public virtual extern int ImportBodyText([MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(14)]
        public virtual extern void Reset();
        [DispId(15)]
        public virtual extern void AddRecipient([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Address, int Type);

        [DispId(18)]
        public virtual extern void Clear(int fFlags);
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetWrappedBodyText();
        [DispId(24)]
        public virtual extern void AddCustomHeader([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(33)]
        public virtual extern int Save([MarshalAs(UnmanagedType.BStr), In] string szFileName);
        [DispId(34)]
        public virtual extern int SubmitToExpress([MarshalAs(UnmanagedType.BStr)] string bstrPath);
        [DispId(40)]
        public virtual extern int DoSendDlg(int hWnd, [MarshalAs(UnmanagedType.BStr)] string strCaption, int nFlags);
        [DispId(41)]
        public virtual extern int LoadMessageFromHandle(int hHandle);
        [DispId(42)]
        public virtual extern void Cancel();
        [DispId(44)]
        public virtual extern int AddAttachmentEx([MarshalAs(UnmanagedType.BStr)] string strFile, [MarshalAs(UnmanagedType.BStr)] string strHeaders, int nOptions);
        [DispId(45)]
        public virtual extern void SetConnectLogCallback(int nPointer, int nUserDef);
        [DispId(46)]
        public virtual extern void SetProgressCallback(int nPointer, int nUserDef);
        [DispId(48)]
        public virtual extern int ImportBodyTextAlternative([MarshalAs(UnmanagedType.BStr)] string strFileName);
        [DispId(49)]
        public virtual extern int ImportBodyTextEx([MarshalAs(UnmanagedType.BStr)] string strFileName, int nOptions);
        [DispId(50)]
        public virtual extern int ReplaceBodyTextToken([MarshalAs(UnmanagedType.BStr)] string strToken, [MarshalAs(UnmanagedType.BStr)] string strNewValue, int nOptions);
        [DispId(54)]
        public virtual extern int GetLastSocketError();
        [DispId(56)]
        public virtual extern int CreateMessageHandle();
        [DispId(59)]
        public virtual extern int Connect(int nOptions);
        [DispId(60)]
        public virtual extern int Disconnect(int nOptions);
        [DispId(61)]
        public virtual extern int RelayMessage([MarshalAs(UnmanagedType.BStr)] string strFileName, [MarshalAs(UnmanagedType.BStr)] string strFromAddr, [MarshalAs(UnmanagedType.BStr)] string strRecipientAddr, int nOptions);
        [DispId(62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string EncodeHeaderText([MarshalAs(UnmanagedType.BStr), In] string strText, [MarshalAs(UnmanagedType.BStr), In] string strCharSet, [In] int nEncodingMethod, [In] int nOptions);
        [DispId(63)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastBadRecipient();
        [DispId(65)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorResponse();
        [DispId(70)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvertHTMLToAlternativeText([MarshalAs(UnmanagedType.BStr)] string strHTML);
        /// <summary>
        /// The runtime supplies these extern event accessors; the add/remove logic for these events
        /// is shown in the provider class above.
        /// </summary>
        public virtual extern void add_ConnectLog(_EASYMAILSMTPEvents_ConnectLogEventHandler handler);
        public virtual extern void remove_ConnectLog(_EASYMAILSMTPEvents_ConnectLogEventHandler handler);
        public virtual extern void add_Progress(_EASYMAILSMTPEvents_ProgressEventHandler handler);
        public virtual extern void remove_Progress(_EASYMAILSMTPEvents_ProgressEventHandler handler);
    }

    /// <summary>
    /// Dual interface: callers can bind to it through the vtable or through IDispatch using the
    /// DispIds below. Member order and signatures must match the component's layout.
    /// </summary>
    [ComImport, Guid("68AC0D5C-0424-11D5-822F-00C04F6BA8D9"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IEasyMailSMTPObj
    {
        [DispId(2)]
        int Send();
        [DispId(10)]
        int AddAttachment([MarshalAs(UnmanagedType.BStr)] string szFileName, int nMode);
        [DispId(13)]
        int ImportBodyText([MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(14)]
        void Reset();
        [DispId(15)]
        void AddRecipient([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Address, int Type);
        [DispId(18)]
        void Clear(int fFlags);
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWrappedBodyText();
        [DispId(24)]
        void AddCustomHeader([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(33)]
        int Save([MarshalAs(UnmanagedType.BStr), In] string szFileName);
        [DispId(34)]
        int SubmitToExpress([MarshalAs(UnmanagedType.BStr)] string bstrPath);
        [DispId(40)]
        int DoSendDlg(int hWnd, [MarshalAs(UnmanagedType.BStr)] string strCaption, int nFlags);
        [DispId(41)]
        int LoadMessageFromHandle(int hHandle);
        [DispId(42)]
        void Cancel();
        [DispId(44)]
        int AddAttachmentEx([MarshalAs(UnmanagedType.BStr)] string strFile, [MarshalAs(UnmanagedType.BStr)] string strHeaders, int nOptions);
        [DispId(45)]
        void SetConnectLogCallback(int nPointer, int nUserDef);
        [DispId(46)]
        void SetProgressCallback(int nPointer, int nUserDef);
        [DispId(48)]
        int ImportBodyTextAlternative([MarshalAs(UnmanagedType.BStr)] string strFileName);
        [DispId(49)]
        int ImportBodyTextEx([MarshalAs(UnmanagedType.BStr)] string strFileName, int nOptions);
        [DispId(50)]
        int ReplaceBodyTextToken([MarshalAs(UnmanagedType.BStr)] string strToken, [MarshalAs(UnmanagedType.BStr)] string strNewValue, int nOptions);
        [DispId(54)]
        int GetLastSocketError();
        [DispId(56)]
        int CreateMessageHandle();
        [DispId(59)]
        int Connect(int nOptions);
        [DispId(60)]
        int Disconnect(int nOptions);
        [DispId(61)]
        int RelayMessage([MarshalAs(UnmanagedType.BStr)] string strFileName, [MarshalAs(UnmanagedType.BStr)] string strFromAddr, [MarshalAs(UnmanagedType.BStr)] string strRecipientAddr, int nOptions);
        [DispId(62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string EncodeHeaderText([MarshalAs(UnmanagedType.BStr), In] string strText, [MarshalAs(UnmanagedType.BStr), In] string strCharSet, [In] int nEncodingMethod, [In] int nOptions);
        [DispId(63)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastBadRecipient();
        [DispId(65)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastErrorResponse();
        [DispId(70)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertHTMLToAlternativeText([MarshalAs(UnmanagedType.BStr)] string strHTML);
    }
    /// <summary>
    /// Dispatch-only interface that the sink helper implements. Its DispIds must match the
    /// ids the component fires, or events never reach the handlers.
    /// </summary>
    [ComImport, Guid("3D090AEA-9EA9-4407-8FDE-C9E8A2BCC395"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _EASYMAILSMTPEvents
    {
        /// <summary>
        /// PreserveSig keeps the signature exactly as declared, with no HRESULT translation; the
        /// DispIds 1 and 2 are the values the component uses to call these methods.
        /// </summary>
        [PreserveSig]
        [DispId(1)]
        void ConnectLog([MarshalAs(UnmanagedType.BStr), In] string strText, [In] int nCode);
        [PreserveSig]
        [DispId(2)]
        void Progress([In] int nVal, [In] int nMax);
    }

    /// <summary>
    /// Delegate signatures mirror the two event methods so the sink can forward arguments
    /// unchanged. ComVisible(false) keeps them out of what COM sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void _EASYMAILSMTPEvents_ConnectLogEventHandler([MarshalAs(UnmanagedType.BStr), In] string strText, [In] int nCode);
    [ComVisible(false)]
    public delegate void _EASYMAILSMTPEvents_ProgressEventHandler([In] int nVal, [In] int nMax);

}
