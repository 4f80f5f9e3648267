namespace EASYMAILSMTPLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComEventInterface names the provider that the runtime creates, with the component as its
    /// source, when a handler is added.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_EASYMAILSMTPEvents), typeof(_EASYMAILSMTPEvents_EventProvider))]
    public interface _EASYMAILSMTPEvents_Event
    {
        void add_ConnectLog(_EASYMAILSMTPEvents_ConnectLogEventHandler handler);
        void remove_ConnectLog(_EASYMAILSMTPEvents_ConnectLogEventHandler handler);
        void add_Progress(_EASYMAILSMTPEvents_ProgressEventHandler handler);
        void remove_Progress(_EASYMAILSMTPEvents_ProgressEventHandler handler);
    }

    /// <summary>
    /// The interface that callers create: "new EasyMailSMTPObj()" activates EasyMailSMTPObjClass.
    /// </summary>
    [ComImport, Guid("68AC0D5C-0424-11D5-822F-00C04F6BA8D9"), CoClass(typeof(EasyMailSMTPObjClass))]
    public interface EasyMailSMTPObj : IEasyMailSMTPObj, _EASYMAILSMTPEvents_Event
    {
    }
}
