/*
 * Tests the ActiveX wrappers with no live control. An event multicaster built on a wrapper turns
 * each sink call into the matching wrapper event, with the wrapper as sender. A ref argument that
 * a handler changes goes back to the sink's caller. Members called while no control is attached
 * throw InvalidActiveXStateException. Each test makes its wrappers in a using block, drives the
 * multicaster directly and records what the handlers saw in a list, which it compares at the end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxAiPlugControl;
using AxDapLabel;
using AxLorvoNo;
using Xunit;

namespace ActiveX.Tests
{
    // No ActiveX control is attached here (none can be under Mono), so these tests cover what the
    // wrappers do on their own: routing sink calls to subscribers, and refusing calls without a control.
    public class ActiveXTests
    {
        [Fact]
        public void AiPlugMulticasterRaisesWrapperEventsWithWrapperAsSender()
        {
            using (var ax = new AxAiPlug())
            {
                var seen = new List<string>();
                // Each entry starts with whether the sender was the wrapper itself, so one string
                // checks both the sender and the arguments; "True abc" means both came through.
                ax.DataArrival += (s, e) => seen.Add((s == ax) + " " + e.data);
                ax.ErrorRaised += (s, e) => seen.Add((s == ax) + " " + e.number + " " + e.description);

                var sink = new AxAiPlugEventMulticaster(ax);
                sink.DataArrival("abc");
                sink.ErrorRaised(7, "boom");

                // The sink calls raise the events at once, on this thread, so the list holds the
                // entries in call order.
                Assert.Equal(new[] { "True abc", "True 7 boom" }, seen);
            }
        }

        [Fact]
        public void FingerXMulticasterRaisesWrapperEventsAndWritesBackTheKey()
        {
            using (var ax = new AxFingerX())
            {
                var seen = new List<string>();
                // A local factory gives each argument-less event a handler that logs only its
                // name, so all nine plain events produce entries of one shape.
                EventHandler log(string name) => (s, e) => seen.Add((s == ax) + " " + name);
                ax.OnPaint += log("Paint");
                ax.OnActivate += log("Activate");
                ax.OnClick += log("Click");
                ax.OnCreate += log("Create");
                ax.OnDblClick += log("DblClick");
                ax.OnDestroy += log("Destroy");
                ax.OnDeactivate += log("Deactivate");
                ax.OnMouseLeave += log("MouseLeave");
                ax.OnMouseEnter += log("MouseEnter");
                // This handler sets e.key to 0 after logging it; the assertion on key below checks
                // that this change reaches the caller of the sink.
                ax.OnKeyPress += (s, e) => { seen.Add((s == ax) + " KeyPress " + e.key); e.key = 0; };

                var sink = new AxFingerXEventMulticaster(ax);
                sink.OnPaint();
                sink.OnActivate();
                sink.OnClick();
                sink.OnCreate();
                sink.OnDblClick();
                sink.OnDestroy();
                sink.OnDeactivate();
                sink.OnMouseLeave();
                sink.OnMouseEnter();
                short key = 65;
                sink.OnKeyPress(ref key);

                Assert.Equal(new[] { "True Paint", "True Activate", "True Click", "True Create", "True DblClick",
                    "True Destroy", "True Deactivate", "True MouseLeave", "True MouseEnter", "True KeyPress 65" }, seen);
                // key was 65 before the call; reading 0 here shows that the multicaster copies the
                // event's key back into the ref argument once the handlers have run.
                Assert.Equal(0, key);
            }
        }

        [Fact]
        public void CallsWithoutAControlThrowNamingTheMember()
        {
            using (var dap = new AxDapConn())
            using (var fx = new AxFingerX())
            {
                string status = "";
                // The three calls are a method with a ref argument, a property getter and a plain
                // method, so each kind of member is checked for refusing to run without a control.
                var e1 = Assert.Throws<AxHost.InvalidActiveXStateException>(() => dap.API_Open(ref status));
                var e2 = Assert.Throws<AxHost.InvalidActiveXStateException>(() => fx.Caption);
                var e3 = Assert.Throws<AxHost.InvalidActiveXStateException>(() => fx.TELTATRORegFinger());

                // The member name is in ToString() (which holds no stack trace), not in Message.
                Assert.Contains("API_Open", e1.ToString());
                Assert.Contains("Caption", e2.ToString());
                Assert.Contains("TELTATRORegFinger", e3.ToString());
            }
        }
    }
}
