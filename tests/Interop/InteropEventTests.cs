/*
 * Runs theories over generated wrapper and event-provider types, which are found by naming
 * convention through reflection. Handler turns a lambda into a delegate of any event type, and
 * Args fills in the parameters of any event method. The first theory raises CVCError through a
 * multicaster and checks what the wrapper handler receives and what it writes back. The second
 * uses fake connection-point types to record Advise and Unadvise cookies as handlers are added and
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Xunit;

namespace Tests.Interop
{
    // The COM side of the interop libraries that runs without COM: a wrapper's multicaster turning
    // a control event into the wrapper's .NET event, and an event provider joining handlers to a
    // connection point.
    public class InteropEventTests
    {
        /// <summary>
        /// Each case pairs a wrapper with the multicaster type that forwards its control's events.
        /// </summary>
        [Theory]
        [InlineData(typeof(AxFLutLib.AxFLut), typeof(AxFLutLib.AxFLutEventMulticaster))]
        [InlineData(typeof(AxCVCLIGHTMETERLib.AxCVCLightMeter), typeof(AxCVCLIGHTMETERLib.AxCVCLightMeterEventMulticaster))]
        [InlineData(typeof(AxFFilterLib.AxFFilter), typeof(AxFFilterLib.AxFFilterEventMulticaster))]
        [InlineData(typeof(AxFArithmeticLib.AxFArithmetic), typeof(AxFArithmeticLib.AxFArithmeticEventMulticaster))]
        [InlineData(typeof(AxCVSHAPEFINDER2SEARCHLib.AxCvShapeFinder2Search), typeof(AxCVSHAPEFINDER2SEARCHLib.AxCvShapeFinder2SearchEventMulticaster))]
        [InlineData(typeof(AxMovie2Lib.AxMovie2), typeof(AxMovie2Lib.AxMovie2EventMulticaster))]
        [InlineData(typeof(AxCVEDGELib.AxCvEdge), typeof(AxCVEDGELib.AxCvEdgeEventMulticaster))]
        [InlineData(typeof(AxFBLOBLib.AxFBlob), typeof(AxFBLOBLib.AxFBlobEventMulticaster))]
        public void ControlErrorReachesTheWrapperHandlerAndItsAnswerGoesBack(Type wrapperType, Type multicasterType)
        {
            using (AxHost wrapper = (AxHost)Activator.CreateInstance(wrapperType))
            {
                EventInfo ev = wrapperType.GetEvent("CVCError");
                object sender = null, received = null;
                // The handler records the sender and event object and sets a "continue" field to
                // false where one exists. This lets the test see the answer travel back to the
                // caller.
                Delegate handler = Handler(ev.EventHandlerType, a =>
                {
                    sender = a[0];
                    received = a[1];
                    FieldInfo flag = received.GetType().GetField("continue");
                    if (flag != null) flag.SetValue(received, false);
                });
                ev.AddEventHandler(wrapper, handler);

                // The multicaster is built around the wrapper, in the way a control's event sink
                // is.
                object multicaster = Activator.CreateInstance(multicasterType, wrapper);
                MethodInfo cvcError = multicasterType.GetMethod("CVCError");
                object[] args = Args(cvcError);
                cvcError.Invoke(multicaster, args);

                Assert.Same(wrapper, sender);
                Assert.Equal("e", received.GetType().GetField("errorString").GetValue(received));
                // Three-parameter variants take the continue flag by reference. MethodInfo.Invoke
                // writes by-ref results back into args, so false there shows the handler's answer
                // came back. Two-parameter variants have no flag to check.
                if (args.Length == 3) Assert.Equal(false, args[2]);
            }
        }

        [Theory]
        [InlineData(typeof(CVDISPLAYLib._DCVdisplayEvents))]
        [InlineData(typeof(FArithmeticLib._DFArithmeticEvents))]
        [InlineData(typeof(CVBLOBLib._DCVBlobEvents))]
        [InlineData(typeof(ThresholdingLib._DThresholdingEvents))]
        [InlineData(typeof(CVEDGELib._DCvEdgeEvents))]
        [InlineData(typeof(CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2SearchEvents))]
        [InlineData(typeof(FBLOBLib._DFBlobEvents))]
        [InlineData(typeof(CVCDRAWGRAPHLib._DCVCDrawGraphEvents))]
        [InlineData(typeof(FColorSpaceLib._DColorSpaceEvents))]
        [InlineData(typeof(FFilterLib._DFFilterEvents))]
        [InlineData(typeof(Movie2Lib._DMovie2Events))]
        [InlineData(typeof(FLutLib._DFLutEvents))]
        [InlineData(typeof(CVCLIGHTMETERLib._DCVCLightMeterEvents))]
        public void EventProviderAdvisesEachHandlerAndUnadvisesTheRemovedOne(Type eventInterface)
        {
            // The provider type's name is the interface's full name plus "_EventProvider". Its
            // constructor may be non-public, hence the binding flags.
            Type providerType = eventInterface.Assembly.GetType(eventInterface.FullName + "_EventProvider");
            FakeConnectionPoint point = new FakeConnectionPoint();
            FakeContainer container = new FakeContainer(point);
            object provider = Activator.CreateInstance(providerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { container }, null);
            EventInfo ev = providerType.GetEvent("CVCError");
            List<int> calls = new List<int>();
            Delegate first = Handler(ev.EventHandlerType, a => calls.Add(1));
            Delegate second = Handler(ev.EventHandlerType, a => calls.Add(2));

            ev.AddEventHandler(provider, first);
            ev.AddEventHandler(provider, second);
            // The provider asked the container for its connection point using the event
            // interface's GUID.
            Assert.Equal(eventInterface.GUID, container.AskedFor);
            // Each handler was advised as its own sink and got its own cookie: 1 and 2 from the
            // fake's counter.
            Assert.Equal(new[] { 1, 2 }, point.Sinks.Keys.OrderBy(k => k));

            ev.RemoveEventHandler(provider, first);
            // Removing the first handler unadvises only cookie 1.
            Assert.Equal(new[] { 2 }, point.Sinks.Keys);

            // The control calls the event on the sink that is left; only the second handler runs.
            MethodInfo cvcError = eventInterface.GetMethod("CVCError");
            // The remaining sink implements the event interface, so invoking the interface method
            // on it reaches the handler.
            cvcError.Invoke(point.Sinks[2], Args(cvcError));
            Assert.Equal(new[] { 2 }, calls);
        }

        // A delegate of the given type whose call hands its arguments to body.
        static Delegate Handler(Type delegateType, Action<object[]> body)
        {
            // Parameters are built to match the delegate type's Invoke signature, so the compiled
            // lambda can be attached to the event.
            ParameterExpression[] ps = delegateType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            // Each parameter is boxed into an object array, and the body is called with that
            // array.
            Expression call = Expression.Invoke(Expression.Constant(body),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            return Expression.Lambda(delegateType, call, ps).Compile();
        }

        // Arguments for an event method: error 2, text "e", continue flag true.
        static object[] Args(MethodInfo method)
        {
            return method.GetParameters().Select(p =>
            {
                // By-ref parameters are replaced by their element type, so a boxed value of that
                // type can be passed through Invoke.
                Type t = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                if (t == typeof(string)) return "e";
                if (t == typeof(bool)) return (object)true;
                // Enums get the value 2 through ToObject, because ChangeType does not convert to
                // an enum type.
                if (t.IsEnum) return Enum.ToObject(t, 2);
                // Other types are converted from the int 2. A type that is not IConvertible would
                // throw here.
                return Convert.ChangeType(2, t);
            }).ToArray();
        }

        class FakeContainer : IConnectionPointContainer
        {
            readonly IConnectionPoint point;
            public Guid AskedFor;
            public FakeContainer(IConnectionPoint point) { this.point = point; }
            /// <summary>
            /// Records the requested interface ID and always hands back the single fake point.
            /// </summary>
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { AskedFor = riid; ppCP = point; }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
        }

        class FakeConnectionPoint : IConnectionPoint
        {
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            int next;
            /// <summary>
            /// Cookies start at 1 and go up by one on each call, so cookies are never reused.
            /// </summary>
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = ++next; Sinks.Add(pdwCookie, pUnkSink); }
            public void Unadvise(int dwCookie) { Sinks.Remove(dwCookie); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }
    }
}
