using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using EASYMAILIMAP4Lib;
using EASYMAILSMTPLib;
using MAILSTORELib;
using Stubs;
using WelraVan;
using Xunit;

public class EventProviderTests
{
    // The runtime's part: the provider that the _Event interface's ComEventInterface names, with
    // the component as its source.
    private static object Provider(Type events, object source) =>
        Activator.CreateInstance(events.GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider, source);

    private static T Provider<T>(object source) => (T)Provider(typeof(T), source);

    [Fact]
    public void Imap4StatusAndOnAlertReachTheirHandlers()
    {
        var imap = new ComponentStandIn(typeof(_IEMIMAP4Events));
        var events = Provider<_IEMIMAP4Events_Event>(imap);
        var received = new List<string>();
        events.Status += (nEvent, nValue1, nValue2) => received.Add($"Status {nEvent} {nValue1} {nValue2}");
        events.OnAlert += strMessage => received.Add($"OnAlert {strMessage}");
        imap.Raise(typeof(_IEMIMAP4Events), 1, 3, 512, 2048);
        imap.Raise(typeof(_IEMIMAP4Events), 2, "over quota");
        Assert.Equal(new[] { "Status 3 512 2048", "OnAlert over quota" }, received);
    }

    [Fact]
    public void SmtpConnectLogAndProgressReachTheirHandlers()
    {
        var smtp = new ComponentStandIn(typeof(_EASYMAILSMTPEvents));
        var events = Provider<_EASYMAILSMTPEvents_Event>(smtp);
        var received = new List<string>();
        events.add_ConnectLog((strText, nCode) => received.Add($"ConnectLog {strText} {nCode}"));
        events.add_Progress((nVal, nMax) => received.Add($"Progress {nVal} {nMax}"));
        smtp.Raise(typeof(_EASYMAILSMTPEvents), 1, "250 OK", 250);
        smtp.Raise(typeof(_EASYMAILSMTPEvents), 2, 40, 100);
        Assert.Equal(new[] { "ConnectLog 250 OK 250", "Progress 40 100" }, received);
    }

    [Fact]
    public void DialogEventsReachTheirHandlersAndByRefValuesGoBackToTheComponent()
    {
        var dialogs = new ComponentStandIn(typeof(__xnDialogs));
        var events = Provider<__xnDialogs_Event>(dialogs);
        var received = new List<string>();
        events.add_WMCommand((int hDlg, ref int wParam, ref int lParam) =>
        {
            received.Add($"WMCommand {hDlg} {wParam} {lParam}");
            wParam = 1;
            lParam = 2;
        });
        events.add_InitDialog(hDlg => received.Add($"InitDialog {hDlg}"));
        events.add_FileChange(hDlg => received.Add($"FileChange {hDlg}"));
        events.add_FolderChange(hDlg => received.Add($"FolderChange {hDlg}"));
        events.add_DialogOK((ref bool bCancel) =>
        {
            received.Add($"DialogOK {bCancel}");
            bCancel = true;
        });
        events.add_TypeChange(hDlg => received.Add($"TypeChange {hDlg}"));
        events.add_DialogClose(() => received.Add("DialogClose"));

        Assert.Equal(new object[] { 7, 1, 2 }, dialogs.Raise(typeof(__xnDialogs), 1, 7, 100, 200));
        for (int dispId = 2; dispId <= 4; dispId++)
        {
            dialogs.Raise(typeof(__xnDialogs), dispId, 7);
        }
        Assert.Equal(new object[] { true }, dialogs.Raise(typeof(__xnDialogs), 5, false));
        dialogs.Raise(typeof(__xnDialogs), 6, 7);
        dialogs.Raise(typeof(__xnDialogs), 7);
        Assert.Equal(new[] { "WMCommand 7 100 200", "InitDialog 7", "FileChange 7", "FolderChange 7", "DialogOK False", "TypeChange 7", "DialogClose" }, received);
    }

    [Fact]
    public void TimerOnTimerReachesItsHandler()
    {
        var timer = new ComponentStandIn(typeof(__xnTimer));
        int ticks = 0;
        Provider<__xnTimer_Event>(timer).add_OnTimer(() => ticks++);
        timer.Raise(typeof(__xnTimer), 1);
        Assert.Equal(1, ticks);
    }

    private static IEnumerable<string> EventNames(Type events) =>
        events.GetMethods().Where(m => m.Name.StartsWith("add_")).Select(m => m.Name.Substring(4));

    public static IEnumerable<object[]> Events() =>
        new[] { typeof(_IEMIMAP4Events_Event), typeof(_EASYMAILSMTPEvents_Event), typeof(__xnDialogs_Event), typeof(__xnTimer_Event) }
            .SelectMany(events => EventNames(events).Select(name => new object[] { events, name }));

    public static IEnumerable<object[]> EventsWithASibling() => Events().Where(row => EventNames((Type)row[0]).Count() > 1);

    [Theory, MemberData(nameof(Events))]
    public void RemoveDetachesOneSinkOfThatHandlerAndNothingElse(Type events, string name)
    {
        var hookup = new Hookup(events, name, new ComponentStandIn(Hookup.Source(events)));
        var handler = new Handler(hookup);
        hookup.Remove(handler);
        hookup.Add(handler);
        hookup.Add(handler);
        hookup.Raise();
        Assert.Equal(2, handler.Calls);
        hookup.Remove(new Handler(hookup));
        hookup.Raise();
        Assert.Equal(4, handler.Calls);
        hookup.Remove(handler);
        hookup.Raise();
        Assert.Equal(5, handler.Calls);
    }

    [Theory, MemberData(nameof(EventsWithASibling))]
    public void RemovingOneEventsHandlerLeavesTheOtherEventsSinkAdvised(Type events, string name)
    {
        var component = new ComponentStandIn(Hookup.Source(events));
        var hookup = new Hookup(events, name, component);
        var sibling = new Hookup(events, EventNames(events).First(other => other != name), component, hookup.Provider);
        var siblingHandler = new Handler(sibling);
        var handler = new Handler(hookup);
        sibling.Add(siblingHandler);
        hookup.Add(handler);
        hookup.Remove(handler);
        hookup.Raise();
        sibling.Raise();
        Assert.Equal(0, handler.Calls);
        Assert.Equal(1, siblingHandler.Calls);
    }

    [Theory, MemberData(nameof(Events))]
    public void AddThrowsAndAdvisesNothingWhenTheComponentDoesNotSourceTheEvents(Type events, string name)
    {
        var hookup = new Hookup(events, name, new ComponentStandIn());
        var handler = new Handler(hookup);
        for (int attempt = 0; attempt < 2; attempt++)
        {
            var error = Assert.Throws<COMException>(() => hookup.Add(handler));
            Assert.Equal(ComponentStandIn.CONNECT_E_NOCONNECTION, error.ErrorCode);
        }
        hookup.Remove(handler);
    }

    [Theory]
    [InlineData(typeof(EasyMailMailStoreObj))]
    [InlineData(typeof(EasyMailIMAP4))]
    [InlineData(typeof(EMIMAP4Envelopes))]
    [InlineData(typeof(EMIMAP4Mailboxes))]
    [InlineData(typeof(EasyMailSMTPObj))]
    public void CreatableClassMembersKeepTheirInterfacesDispIdsAndParameters(Type coClassInterface)
    {
        Type coClass = coClassInterface.GetCustomAttribute<CoClassAttribute>().CoClass;
        foreach (Type comInterface in coClassInterface.GetInterfaces().Where(i => i.IsImport))
        {
            InterfaceMapping map = coClass.GetInterfaceMap(comInterface);
            for (int i = 0; i < map.InterfaceMethods.Length; i++)
            {
                MethodInfo declared = map.InterfaceMethods[i], member = map.TargetMethods[i];
                Assert.Equal(declared.GetCustomAttribute<DispIdAttribute>().Value, member.GetCustomAttribute<DispIdAttribute>().Value);
                Assert.Equal(declared.GetParameters().Select(p => p.ParameterType), member.GetParameters().Select(p => p.ParameterType));
            }
        }
    }

    /// <summary>
    /// One event of a provider, reached through its _Event interface's add_ and remove_ methods as
    /// the runtime calls them.
    /// </summary>
    private sealed class Hookup
    {
        private readonly Type events, source;
        private readonly string name;
        private readonly ComponentStandIn component;
        public readonly object Provider;

        public Hookup(Type events, string name, ComponentStandIn component, object provider = null)
        {
            this.events = events;
            this.name = name;
            this.component = component;
            this.source = Source(events);
            this.Provider = provider ?? EventProviderTests.Provider(events, component);
        }

        public static Type Source(Type events) => events.GetCustomAttribute<ComEventInterfaceAttribute>().SourceInterface;

        public Type HandlerType => events.GetMethod("add_" + name).GetParameters()[0].ParameterType;

        public void Add(Handler handler) => Call("add_", handler);

        public void Remove(Handler handler) => Call("remove_", handler);

        private void Call(string accessor, Handler handler)
        {
            try
            {
                events.GetMethod(accessor + name).Invoke(Provider, new object[] { handler.Delegate });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Raises this event with default arguments.
        /// </summary>
        public void Raise()
        {
            MethodInfo member = source.GetMethod(name);
            object[] args = member.GetParameters().Select(p => p.ParameterType.GetElementType() ?? p.ParameterType)
                .Select(type => type.IsValueType ? Activator.CreateInstance(type) : null).ToArray();
            component.Raise(source, member.GetCustomAttribute<DispIdAttribute>().Value, args);
        }
    }

    /// <summary>
    /// A handler of the event's own delegate type that counts its calls.
    /// </summary>
    private sealed class Handler
    {
        public int Calls;
        public readonly Delegate Delegate;

        public Handler(Hookup hookup)
        {
            ParameterExpression[] parameters = hookup.HandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression count = Expression.Call(Expression.Constant(this), typeof(Handler).GetMethod(nameof(Count)));
            Delegate = Expression.Lambda(hookup.HandlerType, count, parameters).Compile();
        }

        public void Count() => Calls++;
    }
}
