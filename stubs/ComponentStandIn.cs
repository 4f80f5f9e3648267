// Stand-in for the COM components (mail store, IMAP4, SMTP, dialogs, timer), which can't be had on
// these machines: their connection points, and their own side of raising an event.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// A component that sources the event interfaces it is made for, one connection point each.
    /// </summary>
    public sealed class ComponentStandIn : IConnectionPointContainer
    {
        /// <summary>
        /// CONNECT_E_NOCONNECTION: no connection point for the IID, or no sink for the cookie.
        /// </summary>
        public const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        private readonly Dictionary<Guid, ConnectionPoint> points = new Dictionary<Guid, ConnectionPoint>();

        public ComponentStandIn(params Type[] sourceInterfaces)
        {
            foreach (Type sourceInterface in sourceInterfaces)
            {
                points.Add(sourceInterface.GUID, new ConnectionPoint());
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            if (!points.TryGetValue(riid, out ConnectionPoint point))
            {
                throw new COMException("The component does not source this interface.", CONNECT_E_NOCONNECTION);
            }
            ppCP = point;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();

        /// <summary>
        /// Calls the source interface's member of this DispId on every advised sink, in the order
        /// advised, as IDispatch::Invoke would. By-ref arguments go from one sink to the next, and
        /// come back as the sinks left them.
        /// </summary>
        public object[] Raise(Type sourceInterface, int dispId, params object[] args)
        {
            MethodInfo member = sourceInterface.GetMethods().Single(m => m.GetCustomAttribute<DispIdAttribute>().Value == dispId);
            foreach (object sink in points[sourceInterface.GUID].Sinks.Values.ToArray())
            {
                member.Invoke(sink, args);
            }
            return args;
        }

        private sealed class ConnectionPoint : IConnectionPoint
        {
            /// <summary>
            /// Cookies only grow, so their order is the order advised.
            /// </summary>
            public readonly SortedDictionary<int, object> Sinks = new SortedDictionary<int, object>();
            private int lastCookie;

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                pdwCookie = ++lastCookie;
                Sinks.Add(pdwCookie, pUnkSink);
            }

            public void Unadvise(int dwCookie)
            {
                if (!Sinks.Remove(dwCookie))
                {
                    throw new COMException("No sink is advised with this cookie.", CONNECT_E_NOCONNECTION);
                }
            }

            public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();

            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => throw new NotSupportedException();

            public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
        }
    }
}
