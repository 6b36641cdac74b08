/*
 * Checks that analytics leave the game only as HTTP POSTs to /collect on a local listener. The
 * nested Host picks a free loopback port, serves it from a background thread that logs each
 * request, and points GAME_WEB_HOST at it. The engine's WWW sends every request to that host.
 * Disposing Host clears the variable and closes the listener. Each test drives the game under a
 * Host, then inspects the logged lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using ZenbeZo;

namespace Game.Tests {
	public class AnalyticsTests : GameTest {
		/// <summary>A local web host for GAME_WEB_HOST: records each request as "PATH BODY" and answers 200.</summary>
		sealed class Host : IDisposable {
			readonly HttpListener m_Listener = new HttpListener();
			public readonly List<string> Requests = new List<string>();
			public Host() {
				// Binding to port 0 makes the OS choose a free port; the TcpListener is stopped at
				// once so the HttpListener can take that same port.
				TcpListener free = new TcpListener(IPAddress.Loopback, 0);
				free.Start();
				int port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
				m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				m_Listener.Start();
				// Making the thread a background thread keeps GetContext, which blocks, from
				// holding the test process open.
				new Thread(Serve) { IsBackground = true }.Start();
				Environment.SetEnvironmentVariable("GAME_WEB_HOST", "127.0.0.1:" + port);
			}
			void Serve() {
				try {
					while(true) {
						HttpListenerContext c = m_Listener.GetContext();
						string body = new StreamReader(c.Request.InputStream).ReadToEnd();
						// The lock is needed because this thread appends while the test thread
						// reads. Unescaping the body makes form values such as the "&el=" label
						// readable as plain text.
						lock(Requests) Requests.Add(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + Uri.UnescapeDataString(body));
						c.Response.StatusCode = 200;
						c.Response.Close();
					}
				} catch(Exception) {}	// stopped
			}
			public void Dispose() {
				// Clearing the variable stops later tests from sending to a port that is about to
				// close.
				Environment.SetEnvironmentVariable("GAME_WEB_HOST", null);
				// Closing the listener makes the blocked GetContext throw, which ends Serve
				// through its catch.
				m_Listener.Close();
			}
		}

		[Fact]
		public void TheTitlePostsASessionWithItsViewToTheLocalHostOnly() {
			using(Host host = new Host()) {
				Load("Title");
				Assert.Empty(Engine.Errors);
				// The listener logs a request before it answers, and WWW waits for that answer
				// inside its constructor, so every hit is in the list once Load returns.
				List<string> hits = host.Requests.FindAll(r => r.StartsWith("POST /collect "));
				Assert.Equal(3, hits.Count);
				Assert.EndsWith("&sc=start", hits[0]);
				Assert.EndsWith("&t=appview&cd=Activity", hits[1]);
				Assert.EndsWith("&sc=end", hits[2]);
				Assert.Contains("v=1&tid=UA-XXXXXXXX-X&an=" + Common.ApplicationManager.GetInstance().appName + "&av=A " + Common.ApplicationManager.GetInstance().appVerStr + "&", hits[0]);
				Assert.DoesNotContain("Error", string.Join("\n", Engine.Lines));
			}
		}

		[Fact]
		public void EventsSendTheirLabelOnceWhereOnceIsMeantAndNothingForUnlistedValues() {
			using(Host host = new Host()) {
				Analyze.PlayerAnalyze pa = Analyze.PlayerAnalyze.GetClass();
				pa.PostEvent(Analyze.eEventType.GameEnd1st, 0);
				pa.PostEvent(Analyze.eEventType.GameEnd1st, 0);	// the first stop only
				Assert.True(Storage.ProcessManager.GetInstance().ChkEventFlag(Storage.ProcessManager.EVENT_1ST_GAMEEND));
				pa.PostEvent(Analyze.eEventType.KOBoss, ZenbeZoManager.GetStageID(eStage.TutorialA_Boss));
				pa.PostEvent(Analyze.eEventType.KOBoss, ZenbeZoManager.GetStageID(eStage.DesertD_Boss));
				pa.PostEvent(Analyze.eEventType.UseItem, ZenbeZoManager.GetItemID(eItem.ThrowNet));
				pa.PostEvent(Analyze.eEventType.UseItem, ZenbeZoManager.GetItemID(eItem.Rock));	// not counted
				pa.PostEvent(Analyze.eEventType.MatTicket, 0, "Cart");
				pa.PostEvent(Analyze.eEventType.ItemCode, 0, "NoSuchCode");
				pa.PostView(Analyze.eViewType.Activity);
				List<string> labels = new List<string>();
				foreach(string r in host.Requests) {
					int at = r.IndexOf("&el=");
					// Takes the text between "&el=" and the next '&': for "...&el=X&ev=0" it
					// yields "X".
					if(at >= 0) labels.Add(r.Substring(at + 4, r.IndexOf('&', at + 4) - at - 4));
				}
				Assert.Equal(new[] { "1-A-a.ボス撃破数1以下", "1-B-a.洞窟・壱", "1-B-z8.熱砂・四", "2-B-f.投網", "2-F-c.荷馬車改造素材交換" }, labels);
				// Six requests: five labelled events plus the view. The second GameEnd1st, the
				// Rock use and the unknown item code send nothing.
				Assert.Equal(6, host.Requests.Count);
				Assert.True(host.Requests.TrueForAll(r => r.StartsWith("POST /collect ") && r.Contains("&t=")));
			}
		}
	}
}
