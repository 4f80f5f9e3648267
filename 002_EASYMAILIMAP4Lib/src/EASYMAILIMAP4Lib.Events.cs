using System.Runtime.InteropServices;
namespace EASYMAILIMAP4Lib
{
	/// <summary>
	/// ComEventInterface names the provider that the runtime creates, with the component as its
	/// source, when a handler is added.
	/// </summary>
	[ComVisible(false), ComEventInterface(typeof(_IEMIMAP4Events), typeof(_IEMIMAP4Events_EventProvider))]
	public interface _IEMIMAP4Events_Event
	{
		event _IEMIMAP4Events_StatusEventHandler Status;

		event _IEMIMAP4Events_OnAlertEventHandler OnAlert;
	}

	/// <summary>
	/// The interfaces that callers create: "new EasyMailIMAP4()" activates the CoClass.
	/// </summary>
	[ComImport, Guid("c6947381-7101-11d3-813d-00c04f6b92d0"), CoClass(typeof(EasyMailIMAP4Class))]
	public interface EasyMailIMAP4 : IEMIMAP4, _IEMIMAP4Events_Event
	{
	}

	[ComImport, Guid("c6947385-7101-11d3-813d-00c04f6b92d0"), CoClass(typeof(EMIMAP4EnvelopesClass))]
	public interface EMIMAP4Envelopes : IEMIMAP4Envelopes
	{
	}

	[ComImport, Guid("c6947387-7101-11d3-813d-00c04f6b92d0"), CoClass(typeof(EMIMAP4MailboxesClass))]
	public interface EMIMAP4Mailboxes : IEMIMAP4Mailboxes
	{
	}
}
