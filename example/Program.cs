// Does the .NET runtime's part of joining handlers to each component with events: it makes the
// event provider that the _Event interface's ComEventInterface attribute names, with the component
// (here its stand-in) as the source. The stand-in then raises each event with sample values.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using EASYMAILIMAP4Lib;
using EASYMAILSMTPLib;
using Stubs;
using WelraVan;

var imap = new ComponentStandIn(typeof(_IEMIMAP4Events));
var imapEvents = Provider<_IEMIMAP4Events_Event>(imap);
imapEvents.Status += (nEvent, nValue1, nValue2) => Console.WriteLine($"IMAP4 Status: event {nEvent}, {nValue1} of {nValue2}");
imapEvents.OnAlert += strMessage => Console.WriteLine($"IMAP4 OnAlert: {strMessage}");
imap.Raise(typeof(_IEMIMAP4Events), 1, 3, 512, 2048);
imap.Raise(typeof(_IEMIMAP4Events), 2, "Mailbox is over quota");

var smtp = new ComponentStandIn(typeof(_EASYMAILSMTPEvents));
var smtpEvents = Provider<_EASYMAILSMTPEvents_Event>(smtp);
smtpEvents.add_ConnectLog((strText, nCode) => Console.WriteLine($"SMTP ConnectLog: {strText} ({nCode})"));
smtpEvents.add_Progress((nVal, nMax) => Console.WriteLine($"SMTP Progress: {nVal} of {nMax}"));
smtp.Raise(typeof(_EASYMAILSMTPEvents), 1, "250 OK", 250);
smtp.Raise(typeof(_EASYMAILSMTPEvents), 2, 40, 100);

var dialogs = new ComponentStandIn(typeof(__xnDialogs));
var dialogEvents = Provider<__xnDialogs_Event>(dialogs);
dialogEvents.add_WMCommand((int hDlg, ref int wParam, ref int lParam) =>
{
    Console.WriteLine($"Dialogs WMCommand: dialog {hDlg}, wParam {wParam}, lParam {lParam}; handler sets 1 and 2");
    wParam = 1;
    lParam = 2;
});
dialogEvents.add_InitDialog(hDlg => Console.WriteLine($"Dialogs InitDialog: dialog {hDlg}"));
dialogEvents.add_FileChange(hDlg => Console.WriteLine($"Dialogs FileChange: dialog {hDlg}"));
dialogEvents.add_FolderChange(hDlg => Console.WriteLine($"Dialogs FolderChange: dialog {hDlg}"));
dialogEvents.add_DialogOK((ref bool bCancel) =>
{
    Console.WriteLine($"Dialogs DialogOK: cancel {bCancel}; handler cancels");
    bCancel = true;
});
dialogEvents.add_TypeChange(hDlg => Console.WriteLine($"Dialogs TypeChange: dialog {hDlg}"));
dialogEvents.add_DialogClose(() => Console.WriteLine("Dialogs DialogClose"));
object[] command = dialogs.Raise(typeof(__xnDialogs), 1, 7, 100, 200);
Console.WriteLine($"  the component reads back wParam {command[1]}, lParam {command[2]}");
for (int dispId = 2; dispId <= 4; dispId++)
{
    dialogs.Raise(typeof(__xnDialogs), dispId, 7);
}
Console.WriteLine($"  the component reads back cancel {dialogs.Raise(typeof(__xnDialogs), 5, false)[0]}");
dialogs.Raise(typeof(__xnDialogs), 6, 7);
dialogs.Raise(typeof(__xnDialogs), 7);

var timer = new ComponentStandIn(typeof(__xnTimer));
var timerEvents = Provider<__xnTimer_Event>(timer);
timerEvents.add_OnTimer(() => Console.WriteLine("Timer OnTimer"));
timer.Raise(typeof(__xnTimer), 1);

static T Provider<T>(object source)
{
    Type provider = typeof(T).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
    return (T)Activator.CreateInstance(provider, source);
}
