namespace MAILSTORELib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch-only event source interfaces. Each Guid is the one that its provider's Init passes
    /// to FindConnectionPoint. The sink helpers implement no members, so none are declared.
    /// </summary>
    [ComImport, Guid("18A76B9B-45C1-11D3-80DC-00C04F6B92D0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IMailStoreEvents
    {
    }

    [ComImport, Guid("18A76BA1-45C1-11D3-80DC-00C04F6B92D0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IMailStoreQuickMessageEvents
    {
    }

    [ComImport, Guid("47CFED03-19A1-4D6C-9E0F-590559CAD676"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IMailStoreRecipientEvents
    {
    }

    [ComImport, Guid("18A76BA4-45C1-11D3-80DC-00C04F6B92D0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IMailStoreAttachmentEvents
    {
    }

    [ComImport, Guid("01968C71-E018-440E-9FFC-97554EB85A29"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IMailStoreEnvelopeEvents
    {
    }

    /// <summary>
    /// ComEventInterface names the provider that the runtime creates, with the component as its
    /// source, when a handler is added.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IMailStoreEvents), typeof(_IMailStoreEvents_EventProvider))]
    public interface _IMailStoreEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(_IMailStoreQuickMessageEvents), typeof(_IMailStoreQuickMessageEvents_EventProvider))]
    public interface _IMailStoreQuickMessageEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(_IMailStoreRecipientEvents), typeof(_IMailStoreRecipientEvents_EventProvider))]
    public interface _IMailStoreRecipientEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(_IMailStoreAttachmentEvents), typeof(_IMailStoreAttachmentEvents_EventProvider))]
    public interface _IMailStoreAttachmentEvents_Event
    {
    }

    [ComVisible(false), ComEventInterface(typeof(_IMailStoreEnvelopeEvents), typeof(_IMailStoreEnvelopeEvents_EventProvider))]
    public interface _IMailStoreEnvelopeEvents_Event
    {
    }

    /// <summary>
    /// The interface that callers create: "new EasyMailMailStoreObj()" activates
    /// EasyMailMailStoreObjClass.
    /// </summary>
    [ComImport, Guid("18A76B97-45C1-11D3-80DC-00C04F6B92D0"), CoClass(typeof(EasyMailMailStoreObjClass))]
    public interface EasyMailMailStoreObj : IMailStore, _IMailStoreEvents_Event
    {
    }

    internal sealed partial class _IMailStoreEvents_EventProvider
    {
        /// <summary>
        /// A plain method, called by Dispose: a destructor could not be called. Unadvises every
        /// sink still in the list, releases the connection point and clears both fields, as the
        /// last remove does.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IMailStoreEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IMailStoreQuickMessageEvents_EventProvider
    {
        private void Finalize()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IMailStoreQuickMessageEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IMailStoreRecipientEvents_EventProvider
    {
        private void Finalize()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IMailStoreRecipientEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IMailStoreAttachmentEvents_EventProvider
    {
        private void Finalize()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IMailStoreAttachmentEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }

    internal sealed partial class _IMailStoreEnvelopeEvents_EventProvider
    {
        private void Finalize()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IMailStoreEnvelopeEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
